/*
 * Reads delimited table dumps in a work folder, repairs unit and value columns in them, and finds
 * the optimization-mode model in a Models dump. The rewriting methods share one flow: load the
 * dump with GetFileContent, split it on AOLConstants.StringArrayNewLine, find columns by unquoted
 * header name without regard to case, escape delimiters inside quoted values before splitting each
 * data row, change selected fields, restore the delimiters, and write every line back with
 * PutFileContent joined by CRLF. Any error stops a rewrite before the write, so the file is left
 * as it was unless the write itself fails. AddPhysicalTypeDisplayNameToDump has AOLSystemHelper
 * build its set of shared type names before any row is read, and GetRTOModelName only reads
 * content it is given. Each method returns an empty string on success or a message ending with the
 * routine name, and caught exceptions are reported the same way.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace WelraRel
{
    public partial class FileFolderUtils
    {
        /// <summary>
        /// Rewrites the table's dump file in sWorkDir in place. In rows whose unit type is
        /// Dimensionles it corrects two misspellings of Unitless. In Flow rows not measured in Mcfh
        /// it sets the unit type to Mass-Flow. Columns are found by header name, so their order in
        /// the file does not matter. The return value is an empty string on success, and also when
        /// the dump has no unit columns; otherwise it is an error message.
        /// </summary>
        public static string FixUnitsNameInDump(string sTableName, string sWorkDir, string sDelimiter, out bool bFilecontentUpdated)
        {
            // Every exit path sets this or leaves it empty and then reaches ENDOFSUB, where a
            // non-empty message gets the routine name added.
            string sErrorMessage = "";
            bFilecontentUpdated = false;
            try
            {
                char cDelimiter;
                char[] arrDelimiter;
                string sColumnName_UnitsTypeInXML;
                string sColumnName_VariableUnits;
                string sFile;
                string sFullPath;
                string sFilecontent;
                string sLine;
                string[] Fields;
                string sColumnName_DisplayUnits = "";
                List<string> cCols;
                string sCurrentValue_SourceUnits;
                string sCurrentValue_VariableUnits;
                string sCurrentValue_DisplayUnits = "";
                string sCurrentValue_MID;
                string sUpdatedLine;
                string sColumnName_PhysicalTypeDisplayName;
                bool bIsEXCELRTOTable = true;
                int idxUnitsTypeInXMLHeader;
                int idxVariableUnitsHeader;
                // DisplayUnits is only looked for in TAGS dumps. For other tables this stays -1,
                // and every read of the display-units column below is guarded by bIsEXCELRTOTable.
                int idxDisplayUnitsHeader = -1;
                int idxMIDHeader;
                int idxPhysicalTypeDisplayNameHeader;
                bool bIsMassFlowAM = true;
                bool bIsUnitlessHSCOrAPM;
                bool bIsUnitlessAM;
                int i;
                // The name is compared after ToUpper, so "Tags" or "tags" also select the TAGS
                // column names. Any other name is treated as a variable table with VarUnitsType
                // and VariableUnits, and it needs a MID column instead of DisplayUnits. A null
                // name throws here, and the catch reports it.
                if (sTableName.ToUpper() == "TAGS")
                {
                    sColumnName_UnitsTypeInXML = "UnitType";
                    sColumnName_VariableUnits = "SourceUnits";
                    sColumnName_DisplayUnits = "DisplayUnits";
                    bIsEXCELRTOTable = true;
                }
                else
                {
                    sColumnName_UnitsTypeInXML = "VarUnitsType";
                    sColumnName_VariableUnits = "VariableUnits";
                    bIsEXCELRTOTable = false;
                }
                // The display-name column is optional for both table kinds. It is looked for, but
                // its absence is never an error.
                sColumnName_PhysicalTypeDisplayName = "PhysicalTypeDisplayName";
                // The dump file is named after the table, so a table X is read from
                // Path.Combine(sWorkDir, "X.txt").
                sFile = sTableName + ".txt";
                sFullPath = Path.Combine(sWorkDir, sFile);
                // The three checks below stop before any parsing. A missing file, an unreadable
                // file and empty content each return a formatted message that contains the full
                // path.
                if (File.Exists(sFullPath) == false)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFullPath);
                    goto ENDOFSUB;
                }
                if (GetFileContent(sFullPath, out sFilecontent) == false)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sFullPath);
                    goto ENDOFSUB;
                }
                if (sFilecontent == "")
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.TheContentOfFileIsBlank, sFullPath);
                    goto ENDOFSUB;
                }
                // Only delimiters longer than one character are rejected here. An empty delimiter
                // passes this check, but arrDelimiter[0] on the next lines then throws, and the
                // catch reports that as an error.
                if (sDelimiter.Length > 1)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto ENDOFSUB;
                }
                arrDelimiter = sDelimiter.ToCharArray();
                cDelimiter = arrDelimiter[0];
                // Splitting with StringSplitOptions.None keeps blank lines, so the row indexes
                // below line up with the lines of the original file; blank rows are skipped later,
                // not removed.
                Fields = sFilecontent.Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.None);
                // Every occurrence of this token in a rebuilt row is turned into the delimiter by
                // the Replace that follows the row's Join. That includes occurrences that were
                // already in the data before escaping.
                var sDelimiterReplacement = AOLConstants.SemicolonReplacementEx;
                // The header row is split on the raw delimiter with no quote escaping, so a header
                // name containing the delimiter inside quotes would be split into two columns.
                var EachLine = Fields[0].Split(arrDelimiter);
                // Every index starts at -1, meaning not found. The all-or-none checks after the
                // loop depend on that value.
                idxUnitsTypeInXMLHeader = -1;
                idxVariableUnitsHeader = -1;
                idxDisplayUnitsHeader = -1;
                idxMIDHeader = -1;
                idxPhysicalTypeDisplayNameHeader = -1;
                cCols = new List<string>();
                string sField;
                for (i = 0; i < EachLine.Length; i++)
                {
                    sField = EachLine[i];
                    // cCols keeps each header exactly as read, quotes included, so rejoining it
                    // leaves the header row unchanged; only the local copy sField has its quotes
                    // stripped for matching.
                    cCols.Add(sField);
                    // A non-empty result from the quote helper is an error message. It ends the
                    // method before anything is written, and the same pattern is used for each
                    // helper call below.
                    sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sField);
                    if (sErrorMessage != "")
                    {
                        goto ENDOFSUB;
                    }
                    // Only the first column that matches each name is used. The continue
                    // statements let one header fill at most one index.
                    if (idxUnitsTypeInXMLHeader < 0 && (sField.Equals(sColumnName_UnitsTypeInXML, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxUnitsTypeInXMLHeader = i;
                        continue;
                    }
                    if (idxVariableUnitsHeader < 0 && (sField.Equals(sColumnName_VariableUnits, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxVariableUnitsHeader = i;
                        continue;
                    }
                    if (idxPhysicalTypeDisplayNameHeader < 0 && (sField.Equals(sColumnName_PhysicalTypeDisplayName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxPhysicalTypeDisplayNameHeader = i;
                        continue;
                    }
                    // The two table kinds search different extra columns. TAGS looks for
                    // DisplayUnits and other tables look for MID, so the index that does not apply
                    // stays -1.
                    if (bIsEXCELRTOTable)
                    {
                        if (idxDisplayUnitsHeader < 0 && (sField.Equals(sColumnName_DisplayUnits, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            idxDisplayUnitsHeader = i;
                            continue;
                        }
                    }
                    else
                    {
                        if (idxMIDHeader < 0 && (sField.Equals("MID", StringComparison.InvariantCultureIgnoreCase)))
                        {
                            idxMIDHeader = i;
                            continue;
                        }
                    }
                }
                // Despite the names, bSawUnitsTypeInXMLHeader counts the unit columns that were
                // found, and bSawVariableUnitsHeader stays 1 only if all of them were found. For
                // TAGS all three must be present, otherwise two. Finding none means there is
                // nothing to fix; finding only some is an error.
                var bSawUnitsTypeInXMLHeader = 0;
                var bSawVariableUnitsHeader = 1;
                if (idxUnitsTypeInXMLHeader < 0)
                {
                    bSawVariableUnitsHeader = 0;
                }
                else
                {
                    bSawUnitsTypeInXMLHeader++;
                }
                if (idxVariableUnitsHeader < 0)
                {
                    bSawVariableUnitsHeader = 0;
                }
                else
                {
                    bSawUnitsTypeInXMLHeader++;
                }
                // Example: a TAGS header with UnitType and SourceUnits but no DisplayUnits gives a
                // count of 2 and a flag of 0. That is the partial case reported as an error below.
                if (bIsEXCELRTOTable)
                {
                    if (idxDisplayUnitsHeader < 0)
                    {
                        bSawVariableUnitsHeader = 0;
                    }
                    else
                    {
                        bSawUnitsTypeInXMLHeader++;
                    }
                }
                // If the dump has none of the unit columns, the method returns with no error and
                // the file is left untouched.
                if (bSawUnitsTypeInXMLHeader == 0 && bSawVariableUnitsHeader == 0)
                {
                    goto ENDOFSUB;
                }
                // The message names every unit column the table kind needs, for example "UnitType,
                // SourceUnits and DisplayUnits" for TAGS, so the user sees the full expected set.
                if (bSawUnitsTypeInXMLHeader == 0 || bSawVariableUnitsHeader == 0)
                {
                    string sFields;
                    if (bIsEXCELRTOTable == false)
                    {
                        sFields = sColumnName_UnitsTypeInXML + " and " + sColumnName_VariableUnits;
                    }
                    else
                    {
                        sFields = sColumnName_UnitsTypeInXML + ", " + sColumnName_VariableUnits + " and " + sColumnName_DisplayUnits;
                    }
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.TheFileForTableMustContainAllUOMFieldsOrContainNoneOfThem, sTableName, sFields);
                    goto ENDOFSUB;
                }
                // Non-TAGS tables need MID, because the Flow branch reads it on every row whose
                // units are not Mcfh.
                if (bIsEXCELRTOTable == false && idxMIDHeader < 0)
                {
                    sErrorMessage = AOLLocalization.Properties.Resources.ModelNameMIDFieldMustExistForAVariableTableToBeImported;
                    goto ENDOFSUB;
                }
                // The header is written back from cCols as read. This method adds no columns, so
                // every row keeps its column count.
                Fields[0] = string.Join(sDelimiter, cCols);
                for (long iLine = 1; iLine < Fields.Length; iLine++)
                {
                    sLine = Fields[iLine];
                    // Blank or white-space-only rows are kept as they are and written back, so the
                    // file keeps its line count and row positions.
                    if (string.IsNullOrWhiteSpace(sLine)) continue;
                    string sTemp;
                    // Delimiters inside double-quoted text are swapped for sDelimiterReplacement
                    // before the split, so a quoted value holding the delimiter stays one field.
                    // The Replace after each Join puts them back.
                    sErrorMessage = StringUtils.EscapeCharacterWithinDoubleQuotes(sLine, cDelimiter, sDelimiterReplacement, out sTemp);
                    // An escaping error stops the method before PutFileContent. Rows already fixed
                    // in memory are then discarded, and the file on disk is unchanged.
                    if (sErrorMessage.Length > 0)
                    {
                        goto ENDOFSUB;
                    }
                    EachLine = sTemp.Split(arrDelimiter);
                    // The row is not checked for length against the header, so a short row throws
                    // an index exception here. The catch block turns it into an error message, and
                    // the file is not written.
                    sCurrentValue_SourceUnits = EachLine[idxUnitsTypeInXMLHeader].Trim();
                    // The value counts as quoted only if the trimmed text both starts and ends
                    // with a double quote; this decides whether the rewritten value gets its
                    // quotes back.
                    var bCurrentValue_SourceUnitsQuotedForSure = sCurrentValue_SourceUnits.StartsWith("\"", StringComparison.InvariantCultureIgnoreCase) && sCurrentValue_SourceUnits.EndsWith("\"", StringComparison.InvariantCultureIgnoreCase);
                    sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sCurrentValue_SourceUnits);
                    if (sErrorMessage != "")
                    {
                        goto ENDOFSUB;
                    }
                    // Rows of type "Dimensionles" get misspelt "Untless" or "Unitles" corrected to
                    // "Unitless" in the variable-units column. For TAGS the same is done in the
                    // display-units column. Surrounding quotes are restored only if they were
                    // there before.
                    if (sCurrentValue_SourceUnits.Equals("Dimensionles", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sCurrentValue_VariableUnits = EachLine[idxVariableUnitsHeader].Trim();
                        var bCurrentValue_VariableUnitsQuotedForSure = sCurrentValue_VariableUnits.StartsWith("\"", StringComparison.InvariantCultureIgnoreCase) && sCurrentValue_VariableUnits.EndsWith("\"", StringComparison.InvariantCultureIgnoreCase);
                        sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sCurrentValue_VariableUnits);
                        if (sErrorMessage != "")
                        {
                            goto ENDOFSUB;
                        }
                        // Only the two exact misspellings are replaced, compared without regard to
                        // case. For example, "UNTLESS" becomes "Unitless", while "Unitles." or an
                        // empty value is left as it is.
                        if (sCurrentValue_VariableUnits.Equals("Untless", StringComparison.InvariantCultureIgnoreCase) || sCurrentValue_VariableUnits.Equals("Unitles", StringComparison.InvariantCultureIgnoreCase))
                        {
                            sCurrentValue_VariableUnits = "Unitless";
                            bIsUnitlessAM = true;
                        }
                        else
                        {
                            bIsUnitlessAM = false;
                        }
                        // The display-units flag is reset for each row, so a fix in one row cannot
                        // mark the next. For non-TAGS tables it stays false.
                        bIsUnitlessHSCOrAPM = false;
                        bool bCurrentValue_DisplayUnitsQuotedForSure = false;
                        if (bIsEXCELRTOTable)
                        {
                            sCurrentValue_DisplayUnits = EachLine[idxDisplayUnitsHeader].Trim();
                            bCurrentValue_DisplayUnitsQuotedForSure = sCurrentValue_DisplayUnits.StartsWith("\"", StringComparison.InvariantCultureIgnoreCase) && sCurrentValue_DisplayUnits.EndsWith("\"", StringComparison.InvariantCultureIgnoreCase);
                            sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sCurrentValue_DisplayUnits);
                            if (sErrorMessage != "")
                            {
                                goto ENDOFSUB;
                            }
                            if (sCurrentValue_DisplayUnits.Equals("Untless", StringComparison.InvariantCultureIgnoreCase) || sCurrentValue_DisplayUnits.Equals("Unitles", StringComparison.InvariantCultureIgnoreCase))
                            {
                                sCurrentValue_DisplayUnits = "Unitless";
                                bIsUnitlessHSCOrAPM = true;
                            }
                        }
                        // A row is rebuilt only when one of its columns was corrected. Other rows
                        // keep the original line text, escaping included, because Fields[iLine] is
                        // never reassigned for them.
                        if (bIsUnitlessAM || bIsUnitlessHSCOrAPM)
                        {
                            // Example with header Name;UnitType;SourceUnits;DisplayUnits: the row
                            // T1;Dimensionles;Untless;"Unitles" becomes
                            // T1;Dimensionles;Unitless;"Unitless". The unquoted value stays
                            // unquoted, and the quoted one gets its quotes back.
                            if (bIsUnitlessAM)
                            {
                                if (bCurrentValue_VariableUnitsQuotedForSure)
                                {
                                    EachLine[idxVariableUnitsHeader] = "\"" + sCurrentValue_VariableUnits + "\"";
                                }
                                else
                                {
                                    EachLine[idxVariableUnitsHeader] = sCurrentValue_VariableUnits;
                                }
                            }
                            if (bIsUnitlessHSCOrAPM)
                            {
                                if (bCurrentValue_DisplayUnitsQuotedForSure)
                                {
                                    EachLine[idxDisplayUnitsHeader] = "\"" + sCurrentValue_DisplayUnits + "\"";
                                }
                                else
                                {
                                    EachLine[idxDisplayUnitsHeader] = sCurrentValue_DisplayUnits;
                                }
                            }
                            {
                                // The row is rebuilt from its escaped fields. The Replace then
                                // puts back any delimiters that were inside quoted values, so text
                                // inside quotes ends up as it was read.
                                Fields[iLine] = string.Join(sDelimiter, EachLine);
                                Fields[iLine] = Fields[iLine].Replace(sDelimiterReplacement, sDelimiter);
                            }
                            // A rebuilt row is finished here. A Dimensionles row with no
                            // misspelling does not enter this block and keeps its original text.
                            continue;
                        }
                    }
                    else if (sCurrentValue_SourceUnits.Equals("Flow", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Flow rows read the variable-units value, and for TAGS also the
                        // display-units value, before any decision is made. Both values are
                        // compared after their quotes are removed.
                        sCurrentValue_VariableUnits = EachLine[idxVariableUnitsHeader].Trim();
                        var bCurrentValue_VariableUnitsQuotedForSure = sCurrentValue_VariableUnits.StartsWith("\"", StringComparison.InvariantCultureIgnoreCase) && sCurrentValue_VariableUnits.EndsWith("\"", StringComparison.InvariantCultureIgnoreCase);
                        sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sCurrentValue_VariableUnits);
                        if (sErrorMessage != "")
                        {
                            goto ENDOFSUB;
                        }
                        var bCurrentValue_DisplayUnitsQuotedForSure = false;
                        if (bIsEXCELRTOTable)
                        {
                            sCurrentValue_DisplayUnits = EachLine[idxDisplayUnitsHeader].Trim();
                            bCurrentValue_DisplayUnitsQuotedForSure = sCurrentValue_DisplayUnits.StartsWith("\"", StringComparison.InvariantCultureIgnoreCase) && sCurrentValue_DisplayUnits.EndsWith("\"", StringComparison.InvariantCultureIgnoreCase);
                            sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sCurrentValue_DisplayUnits);
                            if (sErrorMessage != "")
                            {
                                goto ENDOFSUB;
                            }
                        }
                        else
                        {
                            sCurrentValue_DisplayUnits = "";
                        }
                        // A Flow row is retyped only when neither its variable units nor, for
                        // TAGS, its display units are "Mcfh". Rows using Mcfh keep the type
                        // "Flow".
                        if (sCurrentValue_VariableUnits.Equals("Mcfh", StringComparison.InvariantCultureIgnoreCase) == false)
                        {
                            // Example for TAGS: SourceUnits "kg/h" with DisplayUnits "MCFH" keeps
                            // the row as Flow. Either column being Mcfh, in any case, is enough to
                            // skip the retype.
                            if (!(bIsEXCELRTOTable && sCurrentValue_DisplayUnits.Equals("Mcfh", StringComparison.InvariantCultureIgnoreCase)))
                            {
                                string sCurrentValue_PhysicalTypeDisplayName = "";
                                var bCurrentValue_PhysicalTypeDisplayNameQuotedForSure = false;
                                // The current display name is read only when the column exists.
                                // Without the column it stays empty, and no display name is
                                // written for the row.
                                if (idxPhysicalTypeDisplayNameHeader >= 0)
                                {
                                    sCurrentValue_PhysicalTypeDisplayName = EachLine[idxPhysicalTypeDisplayNameHeader].Trim();
                                    bCurrentValue_PhysicalTypeDisplayNameQuotedForSure = sCurrentValue_PhysicalTypeDisplayName.StartsWith("\"", StringComparison.InvariantCultureIgnoreCase) && sCurrentValue_PhysicalTypeDisplayName.EndsWith("\"", StringComparison.InvariantCultureIgnoreCase);
                                    sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sCurrentValue_PhysicalTypeDisplayName);
                                    if (sErrorMessage != "")
                                    {
                                        goto ENDOFSUB;
                                    }
                                }
                                // For variable tables, a MID ending in ".HSC" marks the row as
                                // mass-flow; TAGS rows never take that path. Both paths write the
                                // same unit type "Mass-Flow". Only the display name differs: "Mass
                                // Flow" versus "Mass-Flow".
                                bIsMassFlowAM = false;
                                if (bIsEXCELRTOTable == false)
                                {
                                    // The check before the loop has already required MID for
                                    // variable tables, so idxMIDHeader is a valid index here.
                                    sCurrentValue_MID = EachLine[idxMIDHeader].Trim();
                                    sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sCurrentValue_MID);
                                    if (sErrorMessage != "")
                                    {
                                        goto ENDOFSUB;
                                    }
                                    // The suffix test ignores case, so a MID such as "Unit1.hsc"
                                    // also marks the row.
                                    if (sCurrentValue_MID.EndsWith(".HSC", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        bIsMassFlowAM = true;
                                    }
                                }
                                if (bIsMassFlowAM == false)
                                {
                                    sUpdatedLine = "Mass-Flow";
                                }
                                else
                                {
                                    sUpdatedLine = "Mass-Flow";
                                }
                                // The unit-type column keeps the quoting it had. A quoted "Flow"
                                // becomes a quoted "Mass-Flow", and an unquoted one stays
                                // unquoted.
                                if (bCurrentValue_SourceUnitsQuotedForSure)
                                {
                                    EachLine[idxUnitsTypeInXMLHeader] = "\"" + sUpdatedLine + "\"";
                                }
                                else
                                {
                                    EachLine[idxUnitsTypeInXMLHeader] = sUpdatedLine;
                                }
                                if (idxPhysicalTypeDisplayNameHeader >= 0)
                                {
                                    // An existing display name is replaced only when it is not
                                    // blank. A blank one is left for
                                    // AddPhysicalTypeDisplayNameToDump to fill in.
                                    if (string.IsNullOrWhiteSpace(sCurrentValue_PhysicalTypeDisplayName) == false)
                                    {
                                        if (bIsMassFlowAM)
                                        {
                                            sCurrentValue_PhysicalTypeDisplayName = "Mass Flow";
                                        }
                                        else
                                        {
                                            sCurrentValue_PhysicalTypeDisplayName = "Mass-Flow";
                                        }
                                        if (bCurrentValue_PhysicalTypeDisplayNameQuotedForSure)
                                        {
                                            EachLine[idxPhysicalTypeDisplayNameHeader] = "\"" + sCurrentValue_PhysicalTypeDisplayName + "\"";
                                        }
                                        else
                                        {
                                            EachLine[idxPhysicalTypeDisplayNameHeader] = sCurrentValue_PhysicalTypeDisplayName;
                                        }
                                    }
                                }
                                // A retyped Flow row is rebuilt the same way as a corrected
                                // Dimensionles row. Flow rows that use Mcfh, and rows of any other
                                // type, keep their original text.
                                Fields[iLine] = string.Join(sDelimiter, EachLine);
                                Fields[iLine] = Fields[iLine].Replace(sDelimiterReplacement, sDelimiter);
                            }
                        }
                    }
                }
                // Lines are always rejoined with CRLF, whatever line separators the file had. The
                // file is written back even when no row changed.
                sFilecontent = string.Join("\r\n", Fields);
                // PutFileContent returns an empty string or an error message. A failed write goes
                // through ENDOFSUB like every other error.
                sErrorMessage = PutFileContent(sFullPath, sFilecontent);
                if (sErrorMessage != "")
                {
                    goto ENDOFSUB;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception that escapes the steps above becomes its message followed by its
                // stack trace. If it was raised before PutFileContent, the file is left as it was.
                sErrorMessage = ex.Message + System.Environment.NewLine + ex.StackTrace;
            }
            // All failure paths jump here. The message then gets the class and method signature
            // added, so the caller can tell which step failed. An empty return means success.
            ENDOFSUB:
            if (sErrorMessage.Length > 0)
            {
                // The added text is "Routine=" plus the class name, a dot and
                // MethodBase.ToString(). That last part prints the return type, the method name
                // and its parameter types, so the two FixTestValueAndManualInputValue overloads
                // can be told apart.
                sErrorMessage = sErrorMessage + System.Environment.NewLine + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Same as the overload below, for callers that do not need the column indexes it reports.
        /// </summary>
        public static string FixTestValueAndManualInputValue(string sWorkDir, string sDelimiter, CultureInfo xDesCultureForTagValueSplit)
        {
            // Both column indexes are thrown away with discards, and the result of the full
            // overload is returned as it is.
            return FixTestValueAndManualInputValue(sWorkDir, sDelimiter, xDesCultureForTagValueSplit, out _, out _);
        }

        /// <summary>
        /// Splits each TestValue and ManualInputValue in Tags.txt into a value column and a new
        /// trailing "...String" column. On return, idxTestValue and idxManualInputValue give the
        /// columns that were split, or -1 if a column was absent or already split.
        /// </summary>
        public static string FixTestValueAndManualInputValue(string sWorkDir, string sDelimiter, CultureInfo xDesCultureForTagValueSplit, out int idxTestValue, out int idxManualInputValue)
        {
            string sErrorMessage = "";

            // Both indexes are set before anything can fail, so callers read -1 for an error found
            // before the header scan. After the scan they may hold found positions even when a
            // later step returns an error.
            idxTestValue = -1;
            idxManualInputValue = -1;

            try
            {
                string sFile;
                string sFullPath;
                string sFilecontent;
                char cDelimiter;
                char[] arrDelimiter;
                string[] Fields;
                string sLine;
                string[] EachLine;
                string sValueDataType;
                string sCurrentValue_TestValue = "";
                string sCurrentValue_ManualInputValue = "";
                string TestValueString;
                string ManualInputValueString;
                int idxValueDataTypeHeader = -1;
                int idxTestValueString = -1;
                int idxManualInputValueString = -1;

                AOLTableInfo xTableInfo;
                string sDefaultValueForTestValue;
                string sDefaultValueForManualInputValue;

                // This method always works on Tags.txt in sWorkDir. It takes no table name.
                sFile = "Tags.txt";
                sFullPath = Path.Combine(sWorkDir, sFile);
                if (File.Exists(sFullPath) == false)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFullPath);
                    goto ENDOFSUB;
                }
                if (GetFileContent(sFullPath, out sFilecontent) == false)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sFullPath);
                    goto ENDOFSUB;
                }
                if (sFilecontent == "")
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.TheContentOfFileIsBlank, sFullPath);
                    goto ENDOFSUB;
                }
                if (sDelimiter.Length > 1)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto ENDOFSUB;
                }
                arrDelimiter = sDelimiter.ToCharArray();
                cDelimiter = arrDelimiter[0];
                // The defaults are read from the TAGS table metadata in the target culture. They
                // are passed to the split for each row.
                xTableInfo = AOLSystemHelper.dicAOLTableInfo["TAGS"];
                // Both defaults are fetched once, before the file is split. A failure here returns
                // before any row is read.
                sErrorMessage = GetDefaultValueAsString(xTableInfo, "TESTVALUE", xDesCultureForTagValueSplit, out sDefaultValueForTestValue);
                if (sErrorMessage != "")
                {
                    goto ENDOFSUB;
                }
                sErrorMessage = GetDefaultValueAsString(xTableInfo, "MANUALINPUTVALUE", xDesCultureForTagValueSplit, out sDefaultValueForManualInputValue);
                if (sErrorMessage != "")
                {
                    goto ENDOFSUB;
                }

                // Line splitting, header reading and row escaping follow the same scheme as in
                // FixUnitsNameInDump, including keeping blank lines so row positions match the
                // file.
                Fields = sFilecontent.Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.None);
                var sDelimiterReplacement = AOLConstants.SemicolonReplacementEx;
                EachLine = Fields[0].Split(arrDelimiter);
                idxValueDataTypeHeader = -1;
                List<string> cCols = new List<string>();
                string sField;
                for (int i = 0; i < EachLine.Length; i++)
                {
                    sField = EachLine[i];
                    cCols.Add(sField);
                    sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sField);
                    if (sErrorMessage != "")
                    {
                        goto ENDOFSUB;
                    }
                    // Unlike the other header loops there is no continue, but the five names all
                    // differ, so a header still fills at most one index. Only the first match of
                    // each name counts.
                    if (idxTestValue < 0 && (sField.Equals("TestValue", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxTestValue = i;
                    }
                    if (idxTestValueString < 0 && (sField.Equals("TestValueString", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxTestValueString = i;
                    }
                    if (idxManualInputValue < 0 && (sField.Equals("ManualInputValue", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxManualInputValue = i;
                    }
                    if (idxManualInputValueString < 0 && (sField.Equals("ManualInputValueString", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxManualInputValueString = i;
                    }
                    if (idxValueDataTypeHeader < 0 && (sField.Equals("ValueDataType", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxValueDataTypeHeader = i;
                    }
                }
                // If a TestValueString or ManualInputValueString column already exists, that value
                // is taken as already split and is skipped. This stops a second run from adding
                // duplicate columns.
                if (idxTestValueString >= 0)
                {
                    idxTestValue = -1;
                }
                if (idxManualInputValueString >= 0)
                {
                    idxManualInputValue = -1;
                }
                // If there is nothing to split, the method returns with no error and the file is
                // left unchanged.
                if (idxTestValue < 0 && idxManualInputValue < 0)
                {
                    goto ENDOFSUB;
                }
                // ValueDataType is needed only when some column will be split, because each row's
                // parsed type is passed to the split.
                if (idxValueDataTypeHeader < 0)
                {
                    sErrorMessage = AOLLocalization.Properties.Resources.ValueDataTypeFieldIsNotPartOfTheExportAndTestValueManualInputValueCannotBeHandled;
                    goto ENDOFSUB;
                }
                // The new header columns go at the end, in the same order the row loop adds its
                // values: TestValueString, then ManualInputValueString.
                if (idxTestValue >= 0)
                {
                    // The names are added with quotes. For example, the header
                    // Name;ValueDataType;TestValue becomes
                    // Name;ValueDataType;TestValue;"TestValueString".
                    cCols.Add("\"TestValueString\"");
                }
                if (idxManualInputValue >= 0)
                {
                    cCols.Add("\"ManualInputValueString\"");
                }
                Fields[0] = string.Join(sDelimiter, cCols);
                for (long iLine = 1; iLine < Fields.Length; iLine++)
                {
                    // Both string parts are reset for each row, so a row never gets the previous
                    // row's split result in its new columns.
                    TestValueString = "";
                    ManualInputValueString = "";
                    sLine = Fields[iLine];
                    if (string.IsNullOrWhiteSpace(sLine)) continue;
                    string sTemp;
                    sErrorMessage = StringUtils.EscapeCharacterWithinDoubleQuotes(sLine, cDelimiter, sDelimiterReplacement, out sTemp);
                    if (sErrorMessage.Length > 0)
                    {
                        goto ENDOFSUB;
                    }
                    EachLine = sTemp.Split(arrDelimiter);
                    // The field is not trimmed, but short.TryParse with its default style accepts
                    // leading and trailing white space, so " 3 " still parses as 3.
                    sValueDataType = EachLine[idxValueDataTypeHeader];
                    sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValueDataType);
                    if (sErrorMessage != "")
                    {
                        goto ENDOFSUB;
                    }
                    if (short.TryParse(sValueDataType, out short shtValueDataType) == false)
                    {
                        // EachLine[0] names the tag in the message. The first column is assumed to
                        // identify the tag.
                        sErrorMessage = string.Format(AOLLocalization.Properties.Resources.ValueDataTypeForTagCannotBeParsedIntoAnInteger, sValueDataType, EachLine[0]);
                        goto ENDOFSUB;
                    }
                    if (idxTestValue >= 0)
                    {
                        // Each split gets the culture, the row's first field, the parsed data
                        // type, the raw field text still in escaped form and the column default.
                        // It returns an error message plus the value part and the string part.
                        sErrorMessage = SplitValueIntoDecimalAndString(xDesCultureForTagValueSplit, EachLine[0], shtValueDataType, EachLine[idxTestValue], sDefaultValueForTestValue, out sCurrentValue_TestValue, out TestValueString);
                        if (sErrorMessage.Length > 0)
                        {
                            goto ENDOFSUB;
                        }
                    }
                    if (idxManualInputValue >= 0)
                    {
                        sErrorMessage = SplitValueIntoDecimalAndString(xDesCultureForTagValueSplit, EachLine[0], shtValueDataType, EachLine[idxManualInputValue], sDefaultValueForManualInputValue, out sCurrentValue_ManualInputValue, out ManualInputValueString);
                        if (sErrorMessage.Length > 0)
                        {
                            goto ENDOFSUB;
                        }
                    }
                    // cCols is reused as the output row. The header was already joined into
                    // Fields[0], so clearing it here does not affect the header.
                    cCols.Clear();
                    // The split columns are replaced in place and every other field is copied
                    // unchanged. The new string parts are then appended, so each row keeps the
                    // same column count as the header.
                    for (int i = 0; i < EachLine.Length; i++)
                    {
                        if (i == idxTestValue)
                        {
                            cCols.Add(sCurrentValue_TestValue);
                            continue;
                        }
                        if (i == idxManualInputValue)
                        {
                            cCols.Add(sCurrentValue_ManualInputValue);
                            continue;
                        }
                        cCols.Add(EachLine[i]);
                    }
                    // Example: with only TestValue being split, the row T1;3;abc becomes
                    // T1;3;<value part>;<string part>, which lines up with the extended header.
                    if (idxTestValue >= 0)
                    {
                        cCols.Add(TestValueString);
                    }
                    if (idxManualInputValue >= 0)
                    {
                        cCols.Add(ManualInputValueString);
                    }
                    // After the Join, the Replace turns every replacement token back into the
                    // delimiter, including any inside the split outputs.
                    Fields[iLine] = string.Join(sDelimiter, cCols);
                    Fields[iLine] = Fields[iLine].Replace(sDelimiterReplacement, sDelimiter);
                }
                // Lines are joined with CRLF and the whole file is rewritten, even if every data
                // row was blank.
                sFilecontent = string.Join("\r\n", Fields);
                sErrorMessage = PutFileContent(sFullPath, sFilecontent);
                if (sErrorMessage != "")
                {
                    goto ENDOFSUB;
                }
            }
            catch (Exception ex)
            {
                sErrorMessage = ex.Message + System.Environment.NewLine + ex.StackTrace;
            }
            ENDOFSUB:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + System.Environment.NewLine + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Fills PhysicalTypeDisplayName for each row from the row's unit type. The column is added
        /// at the end if it is missing. bAddedAField reports whether it was added. Rows that
        /// already have a non-blank display name are left as they are.
        /// </summary>
        public static string AddPhysicalTypeDisplayNameToDump(string sTableName, string sWorkDir, string sDelimiter, out bool bAddedAField)
        {
            string sErrorMessage = "";
            // This is set to true as soon as the missing column is added to the header. If a later
            // row fails, the method still returns it as true along with the error message, but the
            // file is not written.
            bAddedAField = false;
            try
            {
                char cDelimiter;
                string sUnitsTypeInXMLColumnName;
                string sVariableUnitsColumnName;
                string sFile;
                string sFullPath;
                string sFilecontent;
                char[] arrDelimiter;
                string[] Fields;
                string[] EachLine;
                string sLine;
                string sCurrentValue_Units;
                string sCurrentValue_MID;
                string sCurrentValue_PhysicalTypeDisplayName;
                string sPhysicalTypeDisplayNameProperName;
                int idxUnitsTypeInXMLHeader = -1;
                int idxVariableUnitsHeader = -1;
                int idxPhysicalTypeDisplayNameHeader = -1;
                int idxMIDHeader = -1;
                int idxVarUnitsTypeHeader = -1;
                bool bIsAM;
                bool bIsEXCELRTOTable;
                int i;
                List<string> cCols;
                string sField;
                string sTemp;

                // TAGS is matched after ToUpper, as in FixUnitsNameInDump. The display-name column
                // has the same name for both table kinds.
                if (sTableName.ToUpper() == "TAGS")
                {
                    sUnitsTypeInXMLColumnName = "UnitType";
                    sVariableUnitsColumnName = "SourceUnits";
                    bIsEXCELRTOTable = true;
                }
                else
                {
                    sUnitsTypeInXMLColumnName = "VarUnitsType";
                    sVariableUnitsColumnName = "VariableUnits";
                    bIsEXCELRTOTable = false;
                }
                sFile = sTableName + ".txt";
                sFullPath = Path.Combine(sWorkDir, sFile);
                if (File.Exists(sFullPath) == false)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.FileDoesNotExist, sFullPath);
                    goto ENDOFSUB;
                }
                if (GetFileContent(sFullPath, out sFilecontent) == false)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sFullPath);
                    goto ENDOFSUB;
                }
                if (sFilecontent == "")
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.TheContentOfFileIsBlank, sFullPath);
                    goto ENDOFSUB;
                }
                if (sDelimiter.Length > 1)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto ENDOFSUB;
                }
                arrDelimiter = sDelimiter.ToCharArray();
                cDelimiter = arrDelimiter[0];
                Fields = sFilecontent.Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.None);
                var sDelimiterReplacement = AOLConstants.SemicolonReplacementEx;
                EachLine = Fields[0].Split(arrDelimiter);
                idxUnitsTypeInXMLHeader = -1;
                idxVariableUnitsHeader = -1;
                idxPhysicalTypeDisplayNameHeader = -1;
                idxMIDHeader = -1;
                idxVarUnitsTypeHeader = -1;
                cCols = new List<string>();
                for (i = 0; i < EachLine.Length; i++)
                {
                    sField = EachLine[i];
                    cCols.Add(sField);
                    sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sField);
                    if (sErrorMessage != "")
                    {
                        goto ENDOFSUB;
                    }
                    if (idxUnitsTypeInXMLHeader < 0 && (sField.Equals(sUnitsTypeInXMLColumnName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxUnitsTypeInXMLHeader = i;
                        continue;
                    }
                    if (idxVariableUnitsHeader < 0 && (sField.Equals(sVariableUnitsColumnName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxVariableUnitsHeader = i;
                        continue;
                    }
                    if (idxPhysicalTypeDisplayNameHeader < 0 && (sField.Equals("PhysicalTypeDisplayName", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxPhysicalTypeDisplayNameHeader = i;
                        continue;
                    }
                    // TAGS dumps have no MID or UnitsTypeInModel columns, so only the three shared
                    // columns are searched for them.
                    if (bIsEXCELRTOTable)
                    {
                        continue;
                    }
                    if (idxMIDHeader < 0 && (sField.Equals("MID", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxMIDHeader = i;
                        continue;
                    }
                    if (idxVarUnitsTypeHeader < 0 && (sField.Equals("UnitsTypeInModel", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxVarUnitsTypeHeader = i;
                    }
                }
                // Having neither unit column is not an error, and the file is left untouched.
                // Having exactly one of the two is an error.
                if (idxUnitsTypeInXMLHeader < 0 && idxVariableUnitsHeader < 0)
                {
                    goto ENDOFSUB;
                }
                // The two messages say which side is missing. Here the unit-type column exists
                // without the units column; the next check covers the reverse case.
                if (idxUnitsTypeInXMLHeader >= 0 && idxVariableUnitsHeader < 0)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.TheFileForTableContainsPhysicalTypeFieldButDoesNotContainUOMField, sTableName, sUnitsTypeInXMLColumnName, sVariableUnitsColumnName);
                    goto ENDOFSUB;
                }
                if (idxUnitsTypeInXMLHeader < 0 && idxVariableUnitsHeader >= 0)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.TheFileForTableDoesNotContainPhysicalTypeFieldButContainsUOMField, sTableName, sUnitsTypeInXMLColumnName, sVariableUnitsColumnName);
                    goto ENDOFSUB;
                }
                // Variable tables need MID, because each row's MID decides whether its unit type
                // is looked up at all.
                if (bIsEXCELRTOTable == false && idxMIDHeader < 0)
                {
                    sErrorMessage = AOLLocalization.Properties.Resources.ModelNameMIDFieldMustExistForAVariableTableToBeImported;
                    goto ENDOFSUB;
                }

                if (idxPhysicalTypeDisplayNameHeader < 0) // new column is added
                {
                    bAddedAField = true;
                    cCols.Add("\"PhysicalTypeDisplayName\"");
                }
                // When the column is new, the header gains it at the end. Each non-blank data row
                // later gets its value appended in the same position, so header and rows stay
                // aligned.
                Fields[0] = string.Join(sDelimiter, cCols);
                // This fills the set of type names that are shared by several type IDs. It must
                // run before the loop that checks names against
                // m_hsRedundantPhysicalTypeNamesWithDifferentTypeID.
                sErrorMessage = AOLSystemHelper.InitializeRedundantPhysicalTypeNamesWithDifferentTypeIDs();
                if (sErrorMessage != "")
                {
                    goto ENDOFSUB;
                }
                // Blank lines are skipped and get no value, so they stay blank in the output.
                for (long iLine = 1; iLine < Fields.Length; iLine++)
                {
                    sLine = Fields[iLine];
                    if (string.IsNullOrWhiteSpace(sLine)) continue;
                    sErrorMessage = StringUtils.EscapeCharacterWithinDoubleQuotes(sLine, cDelimiter, sDelimiterReplacement, out sTemp);
                    if (sErrorMessage.Length > 0)
                    {
                        goto ENDOFSUB;
                    }
                    EachLine = sTemp.Split(arrDelimiter);
                    // With an existing column, a row that already has a non-blank display name is
                    // skipped, and its text is kept exactly.
                    if (idxPhysicalTypeDisplayNameHeader >= 0)
                    {
                        sCurrentValue_PhysicalTypeDisplayName = EachLine[idxPhysicalTypeDisplayNameHeader];
                        sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sCurrentValue_PhysicalTypeDisplayName);
                        if (sErrorMessage != "")
                        {
                            goto ENDOFSUB;
                        }
                        if (string.IsNullOrWhiteSpace(sCurrentValue_PhysicalTypeDisplayName) == false)
                        {
                            continue;
                        }
                    }
                    // bIsAM is reset for each row. It stays false for TAGS, which has no MID
                    // column.
                    bIsAM = false;
                    if (bIsEXCELRTOTable == false)
                    {
                        // MID is trimmed before its quotes are removed, so spaces around the
                        // quotes do not hide the suffix.
                        sCurrentValue_MID = EachLine[idxMIDHeader].Trim();
                        sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sCurrentValue_MID);
                        if (sErrorMessage != "")
                        {
                            goto ENDOFSUB;
                        }
                        // Rows whose MID ends in ".HSC" get an empty quoted display name. They
                        // skip the unit-type lookup.
                        if (sCurrentValue_MID.EndsWith(".HSC", StringComparison.InvariantCultureIgnoreCase))
                        {
                            bIsAM = true;
                            goto UPDATELINE;
                        }
                    }
                    UPDATELINE:
                    sPhysicalTypeDisplayNameProperName = "";
                    // For TAGS rows, and for variable rows without the .HSC suffix, the name comes
                    // from the unit-type column.
                    if (bIsAM == false)
                    {
                        sCurrentValue_Units = EachLine[idxUnitsTypeInXMLHeader];
                        sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sCurrentValue_Units);
                        if (sErrorMessage != "")
                        {
                            goto ENDOFSUB;
                        }
                        // An all-caps unit type is turned into first-capital form, e.g. "FLOW" to
                        // "Flow". Names in the shared set get "(A+)" added, so the display names
                        // stay unique.
                        sPhysicalTypeDisplayNameProperName = StringUtils.ConvertToFirstCapIfAllUpperCase(sCurrentValue_Units);
                        if (AOLSystemHelper.m_hsRedundantPhysicalTypeNamesWithDifferentTypeID.Contains(sPhysicalTypeDisplayNameProperName.ToUpper()))
                        {
                            sPhysicalTypeDisplayNameProperName = sPhysicalTypeDisplayNameProperName + "(A+)";
                        }
                    }
                    // Example of a new column with ";" as delimiter: the line T1;FLOW;Mcfh becomes
                    // T1;FLOW;Mcfh;"Flow".
                    if (idxPhysicalTypeDisplayNameHeader < 0)
                    {
                        // When the column is new, the value is added to the original line text. No
                        // escaping was applied to that text, so no Replace is needed here.
                        Fields[iLine] = Fields[iLine] + sDelimiter + "\"" + sPhysicalTypeDisplayNameProperName + "\"";
                    }
                    else
                    {
                        // With an existing column, the value is always written in double quotes,
                        // whatever quoting the cell had before.
                        EachLine[idxPhysicalTypeDisplayNameHeader] = "\""+ sPhysicalTypeDisplayNameProperName + "\"";
                        Fields[iLine] = string.Join(sDelimiter, EachLine);
                        Fields[iLine] = Fields[iLine].Replace(sDelimiterReplacement, sDelimiter);
                    }
                }
                sFilecontent = string.Join("\r\n", Fields);
                sErrorMessage = PutFileContent(sFullPath, sFilecontent);
                if (sErrorMessage != "")
                {
                    goto ENDOFSUB;
                }
            }
            catch (Exception ex)
            {
                sErrorMessage = ex.Message + System.Environment.NewLine + ex.StackTrace;
            }
            ENDOFSUB:
            if (sErrorMessage.Length > 0)
            {
                sErrorMessage = sErrorMessage + System.Environment.NewLine + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }

        /// <summary>
        /// Scans a Models dump and returns the first model that runs in optimization mode. The
        /// header is read from lines[1], the second non-empty line, and data starts at lines[2]. If
        /// no model qualifies, sRTOModelName stays empty.
        /// </summary>
        private static string GetRTOModelName(double dInternalVersion, string sDelimiter, string sWorkDir, string sFilecontent, out string sRTOModelName)
        {
            string sErrorMessage = "";
             sRTOModelName = "";
            try
            {
                // Null or empty content is reported as an error, not as "no model found".
                if (string.IsNullOrEmpty(sFilecontent))
                {
                    sErrorMessage = AOLLocalization.Properties.Resources.FileContentIsBlank;
                    goto ENDOFSUB;
                }
                // RemoveEmptyEntries drops blank lines, so the indexes here count non-empty lines
                // only, unlike the other methods.
                string[] lines = sFilecontent.Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.RemoveEmptyEntries);
                // A file with only one non-empty line has no header, so the method returns no
                // model and no error. Note that an empty-string delimiter makes cDelimiter.Length
                // 0 and is rejected below.
                if (lines.Length == 1)
                {
                    goto ENDOFSUB;
                }
                string[] EachLine;
                // i holds the ModelName column index and stays -1 until that header is found.
                int i = -1;
                int idxAPSRunType = -1;
                int idxRunModelInRTOMode = -1;
                char[] cDelimiter;

                cDelimiter = sDelimiter.ToCharArray();
                if (cDelimiter.Length != 1)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto ENDOFSUB;
                }
                // The header is split on the raw delimiter without escaping, while data rows are
                // escaped first. iFields, the header's field count, is the exact length every data
                // row must have.
                EachLine = lines[1].Split(cDelimiter);
                int iFields = EachLine.Length;
                var cFieldIndex = new Dictionary<int, int>();
                for (var j = 0; j < iFields; j++)
                {
                    // Header fields are unquoted in place in EachLine, so the name tests compare
                    // bare names.
                    sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref EachLine[j]);
                    if (sErrorMessage != "")
                    {
                        goto ENDOFSUB;
                    }
                    if (i < 0 && (EachLine[j].Equals("ModelName", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        i = j;
                        // cFieldIndex only ever holds the ModelName index and is not read
                        // afterwards.
                        cFieldIndex.Add(j, j);
                        continue;
                    }
                    if (idxAPSRunType < 0 && (EachLine[j].Equals("APRunType", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxAPSRunType = j;
                        continue;
                    }
                    // Dumps from internal versions below 36.5 have no RunModelInRTOMode column, so
                    // the scan stops once ModelName and APRunType are found. Version 36.5 itself
                    // does not stop early, but it does not require the column either.
                    if (dInternalVersion < 36.5)
                    {
                        if (i >= 0 && idxAPSRunType >= 0)
                        {
                            break;
                        }
                    }
                    if (idxRunModelInRTOMode < 0 && (EachLine[j].Equals("RunModelInRTOMode", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        idxRunModelInRTOMode = j;
                        continue;
                    }
                    // Once all three columns are known, the rest of the header is not scanned.
                    if (i >= 0 && idxAPSRunType >= 0 && idxRunModelInRTOMode >= 0)
                    {
                        break;
                    }
                }
                if (i < 0)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.TableDoesNotContainField, "Models", "ModelName");
                    goto ENDOFSUB;
                }
                if (idxAPSRunType < 0)
                {
                    sErrorMessage = string.Format(AOLLocalization.Properties.Resources.TableDoesNotContainField, "Models", "APRunType");
                    goto ENDOFSUB;
                }
                if (dInternalVersion > 36.5)
                {
                    if (idxRunModelInRTOMode < 0)
                    {
                        sErrorMessage = string.Format(AOLLocalization.Properties.Resources.TableDoesNotContainField, "Models", "RunModelInRTOMode");
                        goto ENDOFSUB;
                    }
                }
                // Data rows start at lines[2]. The first qualifying row ends the scan, and
                // reaching the end without a match leaves sRTOModelName empty and returns no
                // error.
                for (var iLine = 2; iLine < lines.Length; iLine++)
                {
                    bool bRunModelInRTOModeIsInt = false;
                    // Rows here are only read and never written back, so there is no Replace after
                    // the split as there is in the dump rewriters.
                    sErrorMessage = StringUtils.EscapeCharacterWithinDoubleQuotes(lines[iLine], cDelimiter[0], AOLConstants.SemicolonReplacement, out string sTemp);
                    if (sErrorMessage != "")
                    {
                        goto ENDOFSUB;
                    }
                    EachLine = sTemp.Split(cDelimiter);
                    // Every data row must have exactly as many fields as the header, after quoted
                    // delimiters are escaped.
                    if (EachLine.Length != iFields)
                    {
                        sErrorMessage = string.Format(AOLLocalization.Properties.Resources.LineMustContainExactlyFields, lines[iLine], iFields.ToString());
                        goto ENDOFSUB;
                    }
                    // The model name is unquoted before GetModelType classifies it, and that
                    // unquoted name is what sRTOModelName returns.
                    var sModelName = EachLine[i];
                    sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sModelName);
                    if (sErrorMessage != "")
                    {
                        goto ENDOFSUB;
                    }
                    // The number from GetModelType is cast to ModelTypeEnum for the type tests
                    // below.
                    ModelTypeEnum enumModelType = (ModelTypeEnum)TypeUtils.GetModelType(sModelName);
                    sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref EachLine[idxAPSRunType]);
                    if (sErrorMessage != "")
                    {
                        goto ENDOFSUB;
                    }
                    // APRunType must parse as a short. For example, "2" parses, while "abc"
                    // returns an error that names the value.
                    if (short.TryParse(EachLine[idxAPSRunType], out short shortAPSRunType) == false)
                    {
                        sErrorMessage = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, EachLine[idxAPSRunType]);
                        goto ENDOFSUB;
                    }
                    var enumAPSRunType = (APlusRunType)shortAPSRunType;
                    // Without a RunModelInRTOMode column the flag stays false, so only the three
                    // model types tested below can qualify.
                    if (idxRunModelInRTOMode >= 0)
                    {
                        var sRunModelInRTOMode =  EachLine[idxRunModelInRTOMode];
                        sErrorMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sRunModelInRTOMode);
                        if (sErrorMessage != "")
                        {
                            goto ENDOFSUB;
                        }
                        // RunModelInRTOMode may be an integer, where non-zero means true, or a
                        // boolean literal such as "True". Any other text is an error.
                        if (int.TryParse(sRunModelInRTOMode, out int intRunModelInRTOMode) == false)
                        {
                            if (bool.TryParse(sRunModelInRTOMode, out bRunModelInRTOModeIsInt))
                            {
                                goto AFTERPARSE;
                            }
                            else
                            {
                                sErrorMessage = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sRunModelInRTOMode);
                                goto ENDOFSUB;
                            }
                        }
                        // Example: "1" or "-1" gives true and "0" gives false. "True" fails the
                        // integer parse and is read by the boolean parse above instead.
                        bRunModelInRTOModeIsInt = intRunModelInRTOMode != 0;
                    }
                    AFTERPARSE:
                    if (enumModelType == ModelTypeEnum.BKP || enumModelType == ModelTypeEnum.APW || enumModelType == ModelTypeEnum.APWZ)
                    {
                        if (enumAPSRunType != APlusRunType.EO)
                        {
                            continue;
                        }
                        sRTOModelName = sModelName;
                        goto ENDOFSUB;
                    }
                    // Any other model type qualifies only when RunModelInRTOMode was read as true.
                    if (bRunModelInRTOModeIsInt)
                    {
                        sRTOModelName = sModelName;
                        goto ENDOFSUB;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception inside the row loop, such as a failing cast or lookup, ends the
                // scan and is reported here with its stack trace; sRTOModelName stays empty.
                sErrorMessage = ex.Message + System.Environment.NewLine + ex.StackTrace;
            }
            ENDOFSUB:
            if (sErrorMessage != "")
            {
                sErrorMessage = sErrorMessage + System.Environment.NewLine + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sErrorMessage;
        }
    }
}
