using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;

namespace WelraRel
{
    public partial class FileFolderUtils
    {
        #region private methods

        //Two functions:
        //    1) InsertModelNameInACJRXTable
        //    2) RemoveContentInACJRXTable
        // help to maintain a table in ACJRX for reloading purpose
        //The following file starts of a FileTable case and ends it
        //MODEL-CASE-ACJRX
        //"ID";"Name";"Descpription";"ModelCaseCount"
        //"ACJRXMOD-1";"Case-113COL-1";"Exported by RTOBench on Sep/10/2009";1

        private static string InsertModelNameInACJRXTable(string sDelimiter, string sTableName, string sRTOModelName, ref string sFileContent)
        {
            // Rebuilds the table so that each record carries the model name right after its Name
            // field, in a new MID column. When the heading has no ID column, an ID column follows
            // MID and is filled with generated numbers. sFileContent is assigned only at the very
            // end, so any error returns with the text untouched.
            string sRslt = "";
            char delimiter;
            char[] delimiterStrArray;
            List<string> lstParts;

            string[] sLines;
            string[] sLine;
            string sLine1;
            int i;
            bool bIDPresent;
            string s;
            string sPrepend;
            string sModelValue = "";
            // Stands in for delimiters found inside quoted values, so splitting a record on the
            // delimiter does not cut such a value apart. After each record is joined again it is
            // turned back into the delimiter.
            string sSemicolonReplacementEx = AOLConstants.SemicolonReplacementEx;

            try
            {
                if (sFileContent == "")
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.FileContentForTableIsBlank, sTableName);
                    goto Done;
                }

                // Only a single-character delimiter can be used with the char array split below.
                if (sDelimiter.Length > 1)
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Done;
                }

                delimiterStrArray = sDelimiter.ToCharArray();
                delimiter = delimiterStrArray[0];

                // StringSplitOptions.None keeps blank lines in place, so every record keeps its
                // line position, which the generated IDs depend on.
                sLines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);

                // The heading is split without escaping, so heading names are expected to contain
                // no delimiter.
                sLine = sLines[1].Split(delimiterStrArray);
                var index = -1;
                lstParts = new List<string>();
                // ID counts as present when it is the first heading field, quoted or not, or
                // appears bordered by a delimiter on both sides. Otherwise an ID column is
                // generated for every record.
                bIDPresent = sLines[1].StartsWith("ID", StringComparison.InvariantCultureIgnoreCase) ||
                    sLines[1].StartsWith("\"ID\"", StringComparison.InvariantCultureIgnoreCase) ||
                    sLines[1].IndexOf(sDelimiter + "ID" + sDelimiter, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                    sLines[1].IndexOf(sDelimiter + "\"ID\"" + sDelimiter, StringComparison.InvariantCultureIgnoreCase) >= 0;

                for (i = 0; i < sLine.Length; i++)
                {
                    // The raw field goes into the new heading unchanged; only the copy in sPrepend
                    // is unquoted, for the comparison with Name.
                    sPrepend = sLine[i];
                    lstParts.Add(sPrepend);
                    sRslt = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sPrepend);
                    if (sRslt != "") { goto Done; }


                    // Only the first Name field is used. Its index is the position after which
                    // every record receives the model value.
                    if (index < 0 && sPrepend.Equals("Name", StringComparison.InvariantCultureIgnoreCase))
                    {
                        index = i;
                        // The new heading names copy the quoting of the Name heading, and so does
                        // the model value. A quoted Name adds "MID" (and "ID") with quotes and a
                        // quoted model name; an unquoted Name adds MID and ID bare.
                        if (sLine[i].StartsWith("\"", StringComparison.InvariantCultureIgnoreCase) && sLine[i].EndsWith("\"", StringComparison.InvariantCultureIgnoreCase))
                        {
                            lstParts.Add("\"MID\"");
                            if (!bIDPresent)
                            {
                                lstParts.Add("\"ID\"");
                            }
                            sModelValue = "\"" + sRTOModelName + "\"";
                        }
                        else
                        {
                            lstParts.Add("MID");
                            if (!bIDPresent)
                            {
                                lstParts.Add("ID");
                            }
                            sModelValue = sRTOModelName;
                        }
                    }
                }
                // Without a Name field there is no place for the model name, so the table is
                // rejected and left unchanged.
                if (index < 0)
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.TableDoesNotContainField, sTableName, "Name");
                    goto Done;
                }

                // Example: the heading "ID";"Name";"Descpription";"ModelCaseCount" already has ID,
                // so it becomes "ID";"Name";"MID";"Descpription";"ModelCaseCount".
                sLines[1] = string.Join(sDelimiter, lstParts);

                // Blank lines stay as they are. Each record line is escaped, split, extended after
                // the Name position and joined again.
                for (int j = 2; j < sLines.Length; j++)
                {
                    sLine1 = sLines[j];
                    if (string.IsNullOrWhiteSpace(sLine1)) { continue; }

                    sRslt = StringUtils.EscapeCharacterWithinDoubleQuotes(sLine1, delimiter, sSemicolonReplacementEx, out s);
                    if (sRslt.Length > 0) { goto Done; }

                    sLine = s.Split(delimiterStrArray);
                    // lstParts is reused for every record, so it must be emptied before the fields
                    // of the next line are added.
                    lstParts.Clear();

                    for (var k = 0; k < sLine.Length; k++)
                    {
                        lstParts.Add(sLine[k]);

                        // A record with fewer fields than the Name index gets no model value and
                        // no ID, so it stays shorter than the new heading.
                        if (k == index)
                        {
                            lstParts.Add(sModelValue);
                            if (!bIDPresent)
                            {
                                lstParts.Add(((j - 1) * 10).ToString());
                            }

                        }
                    }

                    sLines[j] = string.Join(sDelimiter, lstParts);
                    // Restores the delimiters that were protected inside quoted values, now that
                    // splitting is finished.
                    sLines[j] = sLines[j].Replace(sSemicolonReplacementEx, sDelimiter);
                }

                // Lines are rejoined with StringCRLF, whatever line breaks the input used.
                sFileContent = string.Join(AOLConstants.StringCRLF, sLines);
            }
            catch (Exception exc) { sRslt = exc.Message + AOLConstants.StringCRLF + exc.StackTrace; }
        // Shared exit for every path. A non-empty message gets the class name and method signature
        // appended, so the caller can tell which routine failed.
        Done:
            if (sRslt.Length > 0) { sRslt = sRslt + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return sRslt;
        }

        private static string RemoveContentInACJRXTable(string sTableName, ref string sFileContent)
        {
            string sRslt = "";
            string[] sLines;
            List<string> lstParts = new List<string>();

            try
            {
                if (sFileContent == "")
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.FileContentForTableIsBlank, sTableName);
                    goto Done;
                }

                sLines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);

                lstParts.Add(sLines[0]);
                lstParts.Add(sLines[1]);   //only keep heading line

                sFileContent = string.Join(AOLConstants.StringCRLF, lstParts);
            }
            catch (Exception exc) { sRslt = exc.Message + AOLConstants.StringCRLF + exc.StackTrace; }
        Done:
            if (sRslt.Length > 0) { sRslt = sRslt + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return sRslt;
        }


        /// <summary>
        /// Removes from the UnitsTypes table content every record whose name matches a built-in unit type.
        /// Records of user defined unit types are kept as they are.
        /// </summary>
        /// <param name="sDelimiter">";"</param>
        /// <param name="sCultureOfDataSource"></param>
        /// <param name="xUnitsGroup">
        /// the null input will load built-in units
        /// </param>
        /// <param name="sFileUnitsTypes"></param>
        /// <param name="bModified">if true, the content was changed</param>
        /// <returns></returns>
        private static string FixUnitsTypesTable(float fInternalVersion, string sDelimiter, string sCultureOfDataSource,
                ref UnitsGroup xUnitsGroup, ref string sFileUnitsTypes, out bool bModified)
        {
            string sRslt = "";
            bModified = false;

            try
            {
                //NULL - load build-in
                if (xUnitsGroup == null)
                {
                    // The loaded built-in units go back to the caller through the ref parameter,
                    // so the same group can be passed to later calls without loading it again.
                    xUnitsGroup = new UnitsGroup();
                    sRslt = xUnitsGroup.LoadBuildInUnits();
                    if (sRslt.Length > 0) { goto Done; }
                }

                CultureInfo style;
                if (fInternalVersion < 36.5)
                {
                    style = new CultureInfo(sCultureOfDataSource);
                }
                else
                {
                    style = AOLConstants.Culture_enUS;
                }

                string sLine1;
                string[] sLines;
                string[] sLine;
                int k;
                int index;
                int iUnitTypeID;
                string sPrepend;
                List<string> lstParts;

                // The text is trimmed and empty lines are removed when splitting, so a rewritten
                // table contains no blank lines.
                sLine1 = sFileUnitsTypes.Trim();
                if (string.IsNullOrWhiteSpace(sLine1))
                {
                    sRslt = AOLLocalization.Properties.Resources.InputStringIsBlank;
                    goto Done;
                }

                sLines = sLine1.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                // Two lines or fewer means only the leading line and the heading. Nothing is
                // removed, "" is returned and bModified stays false.
                if (sLines.Length <= 2) { goto Done; }

                var delimiterArray = sDelimiter.ToCharArray();
                if (delimiterArray.Length != 1)
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Done;
                }

                index = -1;
                // Heading fields are unquoted in place for the comparison, and the search stops at
                // the first Name field.
                sLine = sLines[1].Split(delimiterArray);
                for (k = 0; k < sLine.Length; k++)
                {
                    sRslt = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sLine[k]);
                    if (sRslt != "") { goto Done; }

                    if (index < 0 && sLine[k].Equals("Name", StringComparison.InvariantCultureIgnoreCase))
                    {
                        index = k;
                        break;
                    }
                }
                if (index < 0)
                {
                    sRslt = "The UnitsTypes table does not contain Name field.";
                    goto Done;
                }

                // The first two lines are copied unchanged; kept records are appended after them.
                lstParts = new List<string>();
                lstParts.Add(sLines[0]);
                lstParts.Add(sLines[1]);
                for (k = 2; k < sLines.Length; k++)
                {
                    // Delimiters inside quoted values are replaced before splitting, so the Name
                    // index found in the heading lines up with the record's fields.
                    sRslt = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[k], delimiterArray[0], AOLConstants.SemicolonReplacement, out sPrepend);
                    if (sRslt != "") { goto Done; }

                    sLine = sPrepend.Split(delimiterArray);
                    // The Name value is read from the escaped copy, while a kept record is later
                    // copied from the original, unescaped line.
                    sPrepend = sLine[index];
                    sRslt = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sPrepend);
                    if (sRslt != "") { goto Done; }


                    // A failing lookup ends the method, leaving sFileUnitsTypes as it was passed
                    // in.
                    sRslt = xUnitsGroup.GetUTIDBySysUTName(sPrepend, true, out iUnitTypeID);
                    if (sRslt != "") { goto Done; }

                    //iUnitTypeID is the built-in UnitTypeID, -1 if none
                    if (iUnitTypeID == -1)
                    {
                        //keep the custom unit type. use the original one
                        lstParts.Add(sLines[k]);
                    }
                    else
                    {
                        // A record naming a built-in unit type is dropped simply by not adding it
                        // to lstParts.
                        bModified = true;
                    }
                }

                if (bModified)
                {
                    // The content is replaced only when at least one record was dropped. Otherwise
                    // the original, untrimmed text stays as passed in.
                    sFileUnitsTypes = string.Join(AOLConstants.StringCRLF, lstParts);
                }
            }
            catch (Exception exc) { sRslt = exc.Message + AOLConstants.StringCRLF + exc.StackTrace; }
        Done:
            if (sRslt != "") { sRslt = sRslt + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return sRslt;
        }


        /// <summary>
        /// Removes from the Units table content every unit that belongs to a built-in unit type and matches a built-in unit.
        /// The factor and offset of such a unit must be the same as the built-in ones, otherwise an error is returned.
        /// Units of user defined unit types and units not found among the built-in ones are kept.
        /// </summary>
        /// <param name="sDelimiter"></param>
        /// <param name="sCultureOfDataSource">only used for fInternalVersion before Bosnia</param>
        /// <param name="sFileUnits"></param>
        /// <param name="bModified">if true, the content was changed</param>
        /// <returns></returns>
        private static string FixUnitsTable(float fInternalVersion, string sDelimiter, string sCultureOfDataSource,
            ref UnitsGroup xUnitsGroup, ref string sFileUnits, out bool bModified)
        {
            string sRslt = "";
            bModified = false;

            try
            {
                if (xUnitsGroup == null)
                {
                    xUnitsGroup = new UnitsGroup();
                    sRslt = xUnitsGroup.LoadBuildInUnits();
                    if (sRslt.Length > 0) { goto Done; }
                }

                int k;
                int index, index1;
                double d, dOffsetDhist;
                string sUnitTypeID;
                string sUnitTypeName;

                string sPrepend;
                string sLine1;
                string[] sLines;
                string[] sLine_Fields;
                string[] sLine_FieldArray;
                string sLine2;
                Units xUnits;
                char[] delimiterStrArray;
                List<string> lstParts;
                int userIndexTypeID;
                int userIndexName;
                int userIndexFactor;
                int userIndexOffset;

                CultureInfo style;
                // Numbers written before internal version 36.5 are parsed with the data source's
                // culture, and later ones with en-US. So a factor such as 0,3048 from a culture
                // with a decimal comma reads as 0.3048.
                if (fInternalVersion < 36.5)
                {
                    style = new CultureInfo(sCultureOfDataSource);
                }
                else
                {
                    style = AOLConstants.Culture_enUS;
                }

                // Blank content is an error, unlike the two-line case below.
                sLine1 = sFileUnits.Trim();
                if (string.IsNullOrWhiteSpace(sLine1))
                {
                    sRslt = AOLLocalization.Properties.Resources.TheContentForUnitsTableIsBlank;
                    goto Done;
                }

                sLines = sLine1.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                // Exactly two lines means the leading line and the heading with no units, so
                // nothing is done.
                if (sLines.Length == 2) { goto Done; }

                delimiterStrArray = sDelimiter.ToCharArray();
                if (delimiterStrArray.Length != 1)
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Done;
                }

                // The four columns are located by heading name. A missing column keeps -1, reading
                // a record with that index throws, and the catch returns the message.
                userIndexTypeID = userIndexName = userIndexFactor = userIndexOffset = -1;
                sLine_Fields = sLines[1].Split(delimiterStrArray);
                for (k = 0; k < sLine_Fields.Length; k++)
                {
                    sRslt = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sLine_Fields[k]);
                    if (sRslt != "") { goto Done; }

                    // The else-if chain stores only the first heading of each name, and a single
                    // heading can fill only one of the four indices.
                    if (userIndexName < 0 && sLine_Fields[k].Equals("Name", StringComparison.InvariantCultureIgnoreCase))
                    { userIndexName = k; }
                    else if (userIndexTypeID < 0 && sLine_Fields[k].Equals("TypeID", StringComparison.InvariantCultureIgnoreCase))
                    { userIndexTypeID = k; }
                    else if (userIndexFactor < 0 && sLine_Fields[k].Equals("Factor", StringComparison.InvariantCultureIgnoreCase))
                    { userIndexFactor = k; }
                    else if (userIndexOffset < 0 && sLine_Fields[k].Equals("Offset", StringComparison.InvariantCultureIgnoreCase))
                    { userIndexOffset = k; }
                }

                lstParts = new List<string>();
                lstParts.Add(sLines[0]);
                lstParts.Add(sLines[1]);
                for (k = 2; k < sLines.Length; k++)
                {
                    sRslt = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[k], delimiterStrArray[0], AOLConstants.SemicolonReplacement, out sLine2);
                    if (sRslt != "") { goto Done; }

                    sLine_FieldArray = sLine2.Split(delimiterStrArray);
                    // Every field is unquoted in place, so the values can be compared and parsed
                    // without quotes.
                    for (var m = 0; m < sLine_FieldArray.Length; m++)
                    {
                        sRslt = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sLine_FieldArray[m]);
                        if (sRslt != "") { goto Done; }
                    }

                    // The value under TypeID is looked up as a name among the built-in unit types,
                    // giving the built-in type ID or -1.
                    sUnitTypeName = sLine_FieldArray[userIndexTypeID];
                    sRslt = xUnitsGroup.GetUTIDBySysUTName(sUnitTypeName, true, out index1);
                    if (sRslt != "") { goto Done; }

                    //index1 is the built-in UnitTypeID, -1 if none
                    if (index1 == -1)
                    {
                        //this unit name may be used in other unit types in the project settings
                        lstParts.Add(sLines[k]);
                        // The original line, not the escaped copy, is kept.
                        continue;
                    }

                    // dicUnitType is keyed by the ID as text, so the numeric ID is converted for
                    // the lookup.
                    sUnitTypeID = index1.ToString();

                    //this unit matches sys unit type. Let's get the conversion
                    UnitType xUnitTypes = xUnitsGroup.dicUnitType[sUnitTypeID];
                    sPrepend = sLine_FieldArray[userIndexName];
                    // A non-empty result means the unit name is not among the built-in units of
                    // this type; here that is not treated as an error.
                    sRslt = xUnitTypes.GetUIDByNameByAppType(sPrepend, out index);

                    if (sRslt != "")
                    {
                        //Unit code not found. For example unit code used in DRE, but not in POL.
                        sRslt = "";
                        // The lookup message was cleared just above, so the loop goes on and the
                        // unknown unit stays as a custom record.
                        lstParts.Add(sLines[k]);
                        continue;
                    }
                    // dicUnits is also keyed by the ID as text.
                    xUnits = xUnitTypes.dicUnits[index.ToString()];

                    // Both factor and offset must parse with the chosen culture. A value that does
                    // not parse ends the method with an error, and sFileUnits stays unchanged.
                    if (!double.TryParse(sLine_FieldArray[userIndexFactor], NumberStyles.Any, style, out d))
                    {
                        sRslt = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsADouble, sLine_FieldArray[userIndexFactor]);
                        goto Done;
                    }

                    if (!double.TryParse(sLine_FieldArray[userIndexOffset], NumberStyles.Any, style, out dOffsetDhist))
                    {
                        sRslt = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsADouble, sLine_FieldArray[userIndexOffset]);
                        goto Done;
                    }

                    // CompareDouble returning 0 counts as equal. A built-in match whose factor or
                    // offset differs stops the whole table with an error naming the unit type and
                    // unit, rather than dropping or keeping the record.
                    if (NumericalUtils.CompareDouble(xUnits.Factor.GetDoubleValue(), d) != 0)
                    {
                        sRslt = "Custom UOM (Unit Type: " + sUnitTypeName + ".  UOM: " + sPrepend + ") matches built-in UOM, but its conversion factor (" + d.ToString() + ") is different from the built-in one (" + xUnits.Factor.GetDoubleValue().ToString() + ")";
                        goto Done;
                    }

                    if (NumericalUtils.CompareDouble(xUnits.Offset.GetDoubleValue(), dOffsetDhist) != 0)
                    {
                        sRslt = "Custom UOM (Unit Type: " + sUnitTypeName + ".  UOM: " + sPrepend + ") matches built-in UOM, but its conversion offset (" + dOffsetDhist.ToString() + ") is different from the built-in one (" + xUnits.Offset.GetDoubleValue().ToString() + ")";
                        goto Done;
                    }

                    // The record matched a built-in unit with the same factor and offset, so it is
                    // dropped by not being added to lstParts.
                    bModified = true;
                    //done removing

                }

                //re-list it, since some items were removed, but the original two lines are remained
                if (bModified)
                {
                    // Only the first two lines and the kept records remain, joined with
                    // StringCRLF, with no blank lines.
                    sFileUnits = string.Join(AOLConstants.StringCRLF, lstParts);
                }
            }
            catch (Exception exc) { sRslt = exc.Message + AOLConstants.StringCRLF + exc.StackTrace; }
        Done:
            if (sRslt != "") { sRslt = sRslt + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return sRslt;
        }


        //"ID";"Name";"PatternID";"MinTime";"MaxTime";"Comment"
        //"demo-test-1";1;"Test";0;0;NULL
        //We need to add a Name field and fill out with PTG-1/2/3 (or PMH-1/2/3) in enumeration order
        //If the table already has the name field, no need to update
        private static string AddNameFieldForPatternTagsMatachs(string sDelimiter, string sTableName, ref string sFileContent)
        {
            string sRslt = "";
            string[] sLines;
            string sPrepend;
            int i;
            string sTagPrepend;
            string sLine1;
            string s1 = "\"Name\"";

            try
            {
                // Every table name other than PatternTags, compared without regard to case, gets
                // the PMH- prefix.
                if (string.Compare(sTableName, "PatternTags", true) == 0) { sTagPrepend = "PTG-"; }
                else { sTagPrepend = "PMH-"; }
                if (sFileContent == "")
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.FileContentForTableIsBlank, sTableName);
                    goto Done;
                }

                if (sDelimiter.Length > 1)
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Done;
                }

                sLines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                sLine1 = sLines[1];
                // Name is found as the first heading field, quoted or not, or bordered by the
                // delimiter on both sides. In that case the content is returned unchanged and
                // without error.
                if (sLine1.StartsWith("Name", StringComparison.InvariantCultureIgnoreCase)
                    || sLine1.StartsWith(s1, StringComparison.InvariantCultureIgnoreCase)
                    || sLine1.IndexOf(sDelimiter + "Name" + sDelimiter, StringComparison.InvariantCultureIgnoreCase) >= 0
                    || sLine1.IndexOf(sDelimiter + s1 + sDelimiter, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    goto Done;
                }

                // The Name column is put first and always quoted, whatever quoting the other
                // headings use.
                sLines[1] = "\"Name\"" + sDelimiter + sLine1;
                
                for (i = 2; i < sLines.Length; i++)
                {
                    // Names follow the row position. Row index 2 becomes PTG-1, row index 3
                    // becomes PTG-2. Blank or trailing empty lines are skipped but still use up a number.
                    if (string.IsNullOrWhiteSpace(sLines[i])) { continue; }
                    sPrepend = sTagPrepend + (i - 1).ToString() + sDelimiter;
                    sLines[i] = sPrepend + sLines[i];
                }

                // Lines are rejoined with StringCRLF, blank lines included.
                sFileContent = string.Join(AOLConstants.StringCRLF, sLines);
            }
            catch (Exception exc) { sRslt = exc.Message + AOLConstants.StringCRLF + exc.StackTrace; }
        Done:
            if (sRslt.Length > 0) { sRslt = sRslt + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return sRslt;
        }
        
        #endregion private methods

        #region v3.0 and after public methods

        /// <summary>
        /// Reads from the Setup table content (exactly three lines) the values of the fields that were moved
        /// from Setup to Models.
        /// </summary>
        /// <param name="fVer"></param>
        /// <param name="sDelimiter"></param>
        /// <param name="sFileContent"></param>
        /// <param name="lstFieldNameValue">pairs of field name and value</param>
        /// <returns></returns>
        public static string GetValuesForFieldsMigratedFromSetupToModels(float fVer, string sDelimiter, string sFileContent, out List<Tuple<string, string>> lstFieldNameValue)
        {
            // Values are returned in the order of
            // AOLSystemHelper.m_lstFieldMovedFromSetupToModels. Moved fields that are absent from
            // the heading are left out of the result.
            string sRslt = "";
            int[] fieldIndices;
            int iNumMovedFields;
            char delimiter;
            char[] delimiterStrArray;
            string[] sFields, sLines;
            string sValueLine, sEscapedLine, sSemicolonReplacementEx;
            // Maps each moved field name, upper-cased, to its position in the moved-field list, so
            // a heading name can find its slot in fieldIndices.
            Dictionary<string, int> dicMovedFieldPosition = new Dictionary<string, int>();
            int iNumHeadingFields;
            string sFieldName;
            int iValue;
            string sValue;
            string sYesNoFieldName = "XFileBaseRefWrf";
            int iYesNoFieldIndex = -1;
            lstFieldNameValue = new List<Tuple<string, string>>();

            try
            {
                // fieldIndices[k] holds the column of the k-th moved field, or -1 while the
                // heading lacks it. A name repeated in the list makes Add throw, and the catch
                // returns the message.
                iNumMovedFields = AOLSystemHelper.m_lstFieldMovedFromSetupToModels.Count;
                fieldIndices = new int[iNumMovedFields];
                for (int k = 0; k < iNumMovedFields; k++)
                {
                    fieldIndices[k] = -1;
                    dicMovedFieldPosition.Add(AOLSystemHelper.m_lstFieldMovedFromSetupToModels[k].ToUpper(), k);
                }

                if (sFileContent == "")
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.FileContentForTableIsBlank, "Setup");
                    goto Done;
                }

                if (sDelimiter.Length > 1)
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Done;
                }

                delimiterStrArray = sDelimiter.ToCharArray();
                delimiter = delimiterStrArray[0];

                sLines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                // The Setup table must split into exactly three lines: leading line, heading and
                // one value line. A trailing line break produces a fourth, empty line and is
                // rejected as well.
                if (sLines.Length != 3)
                {
                    sRslt = AOLLocalization.Properties.Resources.TableSetupMustContainExactlyThreeLines;
                    sRslt = sRslt + AOLConstants.StringCRLF + sFileContent;
                    goto Done;
                }

                sSemicolonReplacementEx = AOLConstants.SemicolonReplacementEx;
                // The heading is split without escaping, while the value line below is escaped
                // first.
                sFields = sLines[1].Split(delimiterStrArray);
                iNumHeadingFields = sFields.Length;
                for (int k = 0; k < sFields.Length; k++)
                {
                    sFieldName = sFields[k];
                    sRslt = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFieldName);
                    if (sRslt != "") { goto Done; }

                    foreach (string sMovedField in AOLSystemHelper.m_lstFieldMovedFromSetupToModels)
                    {
                        // If the heading repeats a moved field, the later column overwrites the
                        // earlier one in fieldIndices.
                        if (string.Compare(sMovedField, sFieldName, true) == 0)
                        {
                            fieldIndices[dicMovedFieldPosition[sFieldName.ToUpper()]] = k;
                            break;
                        }
                    }
                }

                // The yes/no column stays -1 when the field is not in the moved-field list or not
                // in the heading.
                if (dicMovedFieldPosition.ContainsKey(sYesNoFieldName.ToUpper()))
                {
                    iYesNoFieldIndex = fieldIndices[dicMovedFieldPosition[sYesNoFieldName.ToUpper()]];
                }
                else
                {
                    iYesNoFieldIndex = -1;
                }

                sValueLine = sLines[2];
                if (string.IsNullOrWhiteSpace(sValueLine))
                {
                    sRslt = AOLLocalization.Properties.Resources.TheValueLineOfTheSetupTableIsBlank;
                    goto Done;
                }

                sRslt = StringUtils.EscapeCharacterWithinDoubleQuotes(sValueLine, delimiter, sSemicolonReplacementEx, out sEscapedLine);
                if (sRslt.Length > 0) { goto Done; }

                sFields = sEscapedLine.Split(delimiterStrArray);
                // The counts must agree, so that the column indices taken from the heading point
                // at the matching values.
                if (iNumHeadingFields != sFields.Length)
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.TheNumberOfFieldsInTheValueLineIsAndIsDifferentFromTheNumberOfFieldsInTheHeading, sFields.Length.ToString(), iNumHeadingFields.ToString());
                    sRslt = sRslt + AOLConstants.StringCRLF + " " + string.Format(AOLLocalization.Properties.Resources.HeadingArg, sLines[1]);
                    sRslt = sRslt + AOLConstants.StringCRLF + " " + string.Format(AOLLocalization.Properties.Resources.ValueArg, sLines[2]);
                    goto Done;
                }

                for (int k = 0; k < iNumMovedFields; k++)
                {
                    // Fields missing from the heading are skipped here, so their -1 never reaches
                    // the yes/no comparison below.
                    if (fieldIndices[k] < 0) { continue; }

                    sValue = sFields[fieldIndices[k]];
                    sRslt = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                    if (sRslt != "") { goto Done; }

                    //yes/no field is stored as 1/0
                    if (fieldIndices[k] == iYesNoFieldIndex)
                    {
                        // English YES/NO and the localized words are accepted in any case. Other
                        // text becomes 0, and an integer becomes 0 only when it is zero, so "-2"
                        // gives "1" and "abc" gives "0".
                        if (string.Equals(sValue, "YES", StringComparison.InvariantCultureIgnoreCase) || string.Equals(sValue, AOLLocalization.Properties.Resources.Yes, StringComparison.InvariantCultureIgnoreCase))
                        {
                            sValue = "1";
                        }
                        else if (string.Equals(sValue, "NO", StringComparison.InvariantCultureIgnoreCase) || string.Equals(sValue, AOLLocalization.Properties.Resources.No, StringComparison.InvariantCultureIgnoreCase))
                        {
                            sValue = "0";
                        }
                        else if (!int.TryParse(sValue, out iValue))
                        {
                            sValue = "0";
                        }
                        else
                        {
                            sValue = iValue == 0 ? "0" : "1";
                        }
                    }

                    // Before version 36.5, doubled double quotes in a value are collapsed, so a""b
                    // becomes a"b.
                    if (fVer < 36.5)
                    {
                        sValue = sValue.Replace("\"\"", "\"");
                    }

                    // The field name comes from the moved-field list, not from the heading, so its
                    // spelling and case follow the list.
                    lstFieldNameValue.Add(new Tuple<string, string>(AOLSystemHelper.m_lstFieldMovedFromSetupToModels[k], sValue));
                }
            }
            catch (Exception exc) { sRslt = exc.Message + AOLConstants.StringCRLF + exc.StackTrace; }
        Done:
            if (sRslt != "") { sRslt = sRslt + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return sRslt;
        }

        /// <summary>
        /// For projects built before the DCRun table got more fields, updates the files of every
        /// conditioned data run in the project.
        /// </summary>
        /// <param name="fVer"></param>
        /// <param name="iBuildNumebr"></param>
        /// <param name="sProjectTopDir"></param>
        /// <returns></returns>
        public static string AddTwoFieldsToConditionedDataSetList(float fVer, int iBuildNumebr, string sProjectTopDir)
        {
            // Runs three migration steps on each subfolder of ConditionedData, using the folder
            // name as the run name. Projects whose build number has reached
            // m_BuildNumber_MoreFieldsForDCRunTable are skipped entirely.
            string sRslt = "";

            try
            {
                if (iBuildNumebr >= CurVerMigrationUtils.m_BuildNumber_MoreFieldsForDCRunTable) { goto Done; }

                string sConditionedDataFolder = Path.Combine(sProjectTopDir, "ConditionedData");
                // A project without a ConditionedData folder has nothing to migrate and returns
                // "".
                if (!Directory.Exists(sConditionedDataFolder)) { goto Done; }

                DirectoryInfo di = new DirectoryInfo(sConditionedDataFolder);
                string sDCRunName;
                foreach (DirectoryInfo diDCRun in di.GetDirectories())
                {
                    sDCRunName = Path.GetFileName(diDCRun.FullName);

                    // The steps run in this order for each run. The first error stops the loop, so
                    // runs already processed keep their rewritten files while later runs are left
                    // untouched.
                    sRslt = AddTwoFieldsToConditionedDataSetList(sProjectTopDir, sDCRunName);
                    if (sRslt != "") { goto Done; }

                    sRslt = AddNewFieldsToInputForDCRun(sProjectTopDir, sDCRunName);
                    if (sRslt != "") { goto Done; }

                    sRslt = AddBlankRecordForNewlyAddedTables(sProjectTopDir, sDCRunName);
                    if (sRslt != "") { goto Done; }
                }
            }
            catch (Exception exc) { sRslt = exc.Message + AOLConstants.StringCRLF + exc.StackTrace; }
        Done:
            if (sRslt != "") { sRslt = sRslt + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return sRslt;
        }

        /// <summary>
        /// Adds the ODStatus and SSamplingStatus fields (after the sixth field) to ConditionedDataSetList.txt
        /// of a conditioned data run. Records get "U" for both.
        /// </summary>
        /// <param name="sProjectTopDir"></param>
        /// <param name="sDCRunName"></param>
        /// <returns></returns>
        public static string AddTwoFieldsToConditionedDataSetList(string sProjectTopDir, string sDCRunName)
        {
            string sRslt = "";

            try
            {
                string sDCRunFolder = Path.Combine(Path.Combine(sProjectTopDir, "ConditionedData"), sDCRunName);
                if (!Directory.Exists(sDCRunFolder)) { goto Done; }

                string sFile = Path.Combine(sDCRunFolder, "ConditionedDataSetList.txt");
                // A missing folder, missing file or blank file is not an error: the method returns
                // "" without writing anything.
                if (!File.Exists(sFile)) { goto Done; }

                string sFileContent;
                sRslt = GetFileContent(out sFileContent, sFile);
                if (sRslt != "") { goto Done; }
                if (string.IsNullOrWhiteSpace(sFileContent)) { goto Done; }

                string[] sLines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                string[] sFields = sLines[2].Split(AOLConstants.CharArraySemicolon);

                //already migrated
                if (sFields.Length == 9) { goto Done; }

                // Nine heading fields mean the columns were already added, so running again
                // changes nothing. Any count other than 7 or 9 is an error, and nothing is
                // written.
                if (sFields.Length != 7)
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.LineContainsFieldsWhileExactlyFieldsAreExpected, sLines[2], sFields.Length.ToString(), 7);
                    goto Done;
                }

                List<string> lstParts = new List<string>();
                for (int k = 0; k < sFields.Length; k++)
                {
                    lstParts.Add(sFields[k]);
                    if (k == 5)
                    {
                        // The new headings go after the sixth field (index 5) and are written
                        // without quotes, so f0..f6 becomes f0..f5, ODStatus, SSamplingStatus, f6.
                        lstParts.Add("ODStatus");
                        lstParts.Add("SSamplingStatus");
                    }
                }
                sLines[2] = string.Join(AOLConstants.StringSemicolon, lstParts);

                // Blank lines are kept as they are. Every record must also have exactly 7 fields,
                // otherwise the method stops before writing.
                for (int j = 3; j < sLines.Length; j++)
                {
                    if (string.IsNullOrWhiteSpace(sLines[j])) { continue; }

                    sFields = sLines[j].Split(AOLConstants.CharArraySemicolon);
                    if (sFields.Length != 7)
                    {
                        sRslt = string.Format(AOLLocalization.Properties.Resources.LineContainsFieldsWhileExactlyFieldsAreExpected, sLines[j], sFields.Length.ToString(), 7);
                        goto Done;
                    }

                    lstParts.Clear();
                    for (int k = 0; k < sFields.Length; k++)
                    {
                        lstParts.Add(sFields[k]);
                        if (k == 5)
                        {
                            // Every record gets "U" for both new fields, in the same position as
                            // in the heading.
                            lstParts.Add("U");
                            lstParts.Add("U");
                        }
                    }
                    sLines[j] = string.Join(AOLConstants.StringSemicolon, lstParts);
                }

                sFileContent = string.Join(AOLConstants.StringCRLF, sLines);
                // The file is written once, after every line was rebuilt.
                sRslt = PutFileContent(sFile, sFileContent);
            }
            catch (Exception exc) { sRslt = exc.Message + AOLConstants.StringCRLF + exc.StackTrace; }
        Done:
            if (sRslt != "") { sRslt = sRslt + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return sRslt;
        }

        /// <summary>
        /// Adds the new SETUP fields with their default values to InputForDCRun.txt of a conditioned data run.
        /// </summary>
        /// <param name="sProjectTopDir"></param>
        /// <param name="sDCRunName"></param>
        /// <returns></returns>
        public static string AddNewFieldsToInputForDCRun(string sProjectTopDir, string sDCRunName)
        {
            string sRslt = "";
            string sDCRunFolder, sFile, sFileContent;
            string sSetupTableToken = "Table-SETUP";
            int iSetupLine = -1;
            string sLine = "";
            string[] sLines, sHeadingFields, sValueFields;
            object oDefaultValue;
            List<string> lstHeading = new List<string>();
            List<string> lstValue = new List<string>();
            // Fifteen fields are appended, so a migrated SETUP heading has 4 + 15 = 19 fields, the
            // count tested below to detect a file that was already migrated.
            List<string> lstNewFields = new List<string>() { "NormalizationThreshold", "AbsoluteTolerance", "RelativeTolerance", "ODActive", "EpsilonOD", "NPointsInDiskOD", "DataToIncludeOD", "ODMethod", "SSActive", "EpsilonSS", "NPointsInDiskSS", "MaxNPoints", "DataToIncludeSS", "SSMethod", "ParallelActive" };

            try
            {
                sDCRunFolder = Path.Combine(Path.Combine(sProjectTopDir, "ConditionedData"), sDCRunName);
                if (!Directory.Exists(sDCRunFolder)) { goto Done; }

                sFile = Path.Combine(sDCRunFolder, "InputForDCRun.txt");
                if (!File.Exists(sFile)) { goto Done; }

                sRslt = GetFileContent(out sFileContent, sFile);
                if (sRslt != "") { goto Done; }
                if (string.IsNullOrWhiteSpace(sFileContent)) { goto Done; }

                sLines = sFileContent.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                if (sLines.Length == 0) { goto Done; }

                // The token must match a whole line exactly, including case. Without it the file
                // is left alone and "" is returned.
                iSetupLine = Array.IndexOf(sLines, sSetupTableToken);
                if (iSetupLine < 0) { goto Done; }

                //heading line
                sLine = sLines[iSetupLine + 1];
                // The heading and value lines follow the token directly, and an empty one means
                // there is nothing to migrate. A token on the last line makes the index fail,
                // which the catch reports.
                if (string.IsNullOrEmpty(sLine)) { goto Done; }

                sHeadingFields = sLine.Split(AOLConstants.CharArraySemicolon);
                //already migrated
                if (sHeadingFields.Length == 19) { goto Done; }

                // Any heading count other than 4 or 19 is an error, and nothing is written.
                if (sHeadingFields.Length != 4)
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.LineContainsFieldsWhileExactlyFieldsAreExpected, sLine, sHeadingFields.Length.ToString(), 4);
                    goto Done;
                }

                //value line
                sLine = sLines[iSetupLine + 2];
                if (string.IsNullOrEmpty(sLine)) { goto Done; }

                sValueFields = sLine.Split(AOLConstants.CharArraySemicolon);
                // A value line that already has 19 fields also ends the method without writing,
                // even though its heading has 4.
                if (sValueFields.Length == 19) { goto Done; }

                if (sValueFields.Length != 4)
                {
                    sRslt = string.Format(AOLLocalization.Properties.Resources.LineContainsFieldsWhileExactlyFieldsAreExpected, sLine, sValueFields.Length.ToString(), 4);
                    goto Done;
                }

                lstHeading.AddRange(sHeadingFields);
                lstValue.AddRange(sValueFields);
                foreach (string sFieldName in lstNewFields)
                {
                    // Defaults come from the SETUP field definitions. A field without one ends the
                    // method before anything is written.
                    sRslt = AOLSystemHelper.GetFldDefault("SETUP", sFieldName, out oDefaultValue);
                    if (sRslt != "") { goto Done; }

                    // Heading names are quoted, while default values are written as ToString gives
                    // them, without quotes.
                    lstHeading.Add(StringUtils.AddDoubleQuoteToLeftAndRight(sFieldName));
                    lstValue.Add(oDefaultValue.ToString());
                }

                sLines[iSetupLine + 1] = string.Join(AOLConstants.StringSemicolon, lstHeading);
                sLines[iSetupLine + 2] = string.Join(AOLConstants.StringSemicolon, lstValue);

                sFileContent = string.Join(AOLConstants.StringCRLF, sLines);
                // The file is written once, with both rebuilt lines joined by StringCRLF.
                sRslt = PutFileContent(sFile, sFileContent);
            }
            catch (Exception exc) { sRslt = exc.Message + AOLConstants.StringCRLF + exc.StackTrace; }
        Done:
            if (sRslt != "") { sRslt = sRslt + AOLConstants.StringCRLF + "Routine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString(); }
            return sRslt;
        }
        #endregion v3.0 and after public methods
    }
}
