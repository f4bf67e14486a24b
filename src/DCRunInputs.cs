/*
 * Parses the delimited text exports of one named run into in-memory tables: units, sections, tags,
 * setup, bad-data slices and their tag links, patterns, pattern tags and pattern matches.
 * FromFilecontent calls the parsers in a fixed order, because tags look up units and section
 * names, and the sections' tag references can only be turned into TIDs once every tag is
 * registered. Each parser returns an empty string on success or a message ending in its routine
 * name, and FromFilecontent stops as soon as a checked step reports a failure. Only after all
 * steps succeed does the object publish itself and its tag and formula tables through the static
 * AppContentBase fields. FileToCVTBDic, EvaluateAllFormula and the formula converters then work
 * against those tables.
 */
using System.Collections.Generic;
using System.Globalization;

namespace WelraRel
{
    /// <summary>
    /// One instance holds everything loaded for a single named run. Create it with the run name,
    /// then call FromFilecontent on it once. The tag and section tables are only appended to, never
    /// cleared, so a second load on the same instance fails when Dictionary.Add meets the same TID
    /// keys again.
    /// </summary>
    public class DCRunInputs
    {
        //for Tags
        public Dictionary<string, string> m_dicTagNameUTID; //UTID - "4"
        /// <summary>
        /// Has the same upper-cased tag-name keys as m_dicTagNameUTID, but holds the TID as an int.
        /// ProcessTagContent uses it to turn the sections' switch, solution and ramp tag names into
        /// numbers.
        /// </summary>
        public Dictionary<string, int> m_dicTagNameUTIDInt; //UTID - 4
        /// <summary>
        /// The key is the index of the tag's line in the split tags content, so the first data row
        /// gets "2". The TagInSsd values are created in the first pass of ProcessTagContent and
        /// completed in the second.
        /// </summary>
        public Dictionary<string, TagInSsd> m_dicTIDTagInSsd; //Key - CVTB_TID
        /// <summary>
        /// Holds the same TID strings as the keys of m_dicTIDTagInSsd, in the order the tags appear
        /// in the content. FileToCVTBDic walks this list, so the CVTB tables are built in that same
        /// order.
        /// </summary>
        public List<string> m_lstTIDOfTagInSsd;
        public Dictionary<string, Sections> m_dicIDSections; //Key - Sections' ID e.g. "5"
        /// <summary>
        /// ProcessTagContent looks up each tag's Section column here after trimming and
        /// upper-casing it. A name that is not in this table raises KeyNotFoundException, and the
        /// tag load fails.
        /// </summary>
        public Dictionary<string, int> m_dicSectionNameUIDInt; //The name is in upper case and the keer is Sections' ID. e.g. "SECTION_5" and its key is 5
        /// <summary>
        /// Only calculated tags get an entry, and it uses the same TID string as their TagInSsd.
        /// ProcessTagContent empties it before reading rows, so it reflects only the latest tags
        /// content.
        /// </summary>
        public Dictionary<string, FormulaTag> m_dicTIDFormulaTag; //e.g. "4"
        /// <summary>
        /// Sets the order in which EvaluateAllFormula runs the formulas, which is the order the
        /// calculated tags appear in the tags content.
        /// </summary>
        public List<string> m_lstFormulaTID; //It's CVTB_TID
        /// <summary>
        /// Stays null until ProcessSetupContent reads a setup row. It is replaced only when the
        /// whole setup row is read without error, and it is left as it was when the setup content
        /// is blank or has fewer than three lines.
        /// </summary>
        public Setup m_Setup;

        //for BadDataSlices
        public Dictionary<string, BadDataSlice> m_dicIDBadDataSlices;

        //for the table dbo_BadDataSliceTags
        public Dictionary<int, bool> m_dicBadDataSliceTagsActive;
        /// <summary>
        /// Runs parallel to m_dicBadDataSliceTagsActive and m_lstSliceIDOfBadDataSlice: entry n of
        /// each list and key n of the dictionary describe the same data row. The TID values are
        /// kept as the raw column text and are not looked up in the tag tables.
        /// </summary>
        public List<string> m_lstTIDOfInBadDataSliceTags;
        /// <summary>
        /// ProcessBadDataSliceTagContent stores the slice ID text exactly as read, without looking
        /// it up in m_dicIDBadDataSlices.
        /// </summary>
        public List<string> m_lstSliceIDOfBadDataSlice;

        //for the table dbo_Patterns
        public Dictionary<string, Pattern> m_dicIDPatterns; //The key is the upper case of the pattern names.

        //for the table dbo_PatternTags
        public Dictionary<int, PatternTag> m_dicIDPatternTags; //The key is a consecute int number
        /// <summary>
        /// Holds the raw TID column text of each pattern-tag row, under the same counter key as its
        /// PatternTag in m_dicIDPatternTags.
        /// </summary>
        public Dictionary<int, string> m_dicTagNameInPatternTags; //Key is sID of m_dicIDPatternTags
        /// <summary>
        /// Holds the PatternID column text of the same row under the shared counter key. The three
        /// pattern-tag dictionaries therefore have to be read together, key by key.
        /// </summary>
        public Dictionary<int, string> m_dicPatternNameInPatternTags;

        //for the table dbo_PatternMatch
        public Dictionary<int, PatternMatch> m_dicIDPatternMatchs; //The key is a consecute int number
        /// <summary>
        /// Holds the TID column text of each pattern-match row, under the same counter key as its
        /// PatternMatch.
        /// </summary>
        public Dictionary<int, string> m_dicTagNameInPatternMatchs; //Key is sID of m_dicIDPatternMatchs
        /// <summary>
        /// Holds the PatternID column text of each match row, stored as read. Key n here, key n in
        /// m_dicTagNameInPatternMatchs and key n in m_dicIDPatternMatchs all describe data row n,
        /// counting from 0.
        /// </summary>
        public Dictionary<int, string> m_dicPatternNameInPatternMatchs;

        /// <summary>
        /// ProcessCustomUnits fills this with the built-in units first and then the custom units
        /// from the units content. ProcessTagContent maps each tag's unit type and source unit
        /// names to numbers through it, so it must be loaded before the tags.
        /// </summary>
        public UnitsGroup m_UnitsGroup;
        /// <summary>
        /// Keeps the caller's spelling of the name. Only Initialize and the constructor write it,
        /// and the Name property has no setter.
        /// </summary>
        string m_Name; //not case sensitive like "PlantA_Unit1"
        public string Name
        {
            get { return m_Name; }
        }
        /// <summary>
        /// Upper-cased once in the constructor. FromFilecontent uses it as the key into
        /// AppContentBase.m_dicDCRunNameUDCRunInputs, so "PlantA_Unit1" and "PLANTA_UNIT1" register
        /// under the same entry.
        /// </summary>
        string m_NameU; //upper case of the Name like AOL_UNIT5_AL
        public string NameU
        {
            get { return m_NameU; }
        }
        /// <summary>
        /// Initialize sets this to true, so a new instance counts as an import until a caller sets
        /// the property to false.
        /// </summary>
        bool m_IsReferenced; //true - for import; false - for export
        public bool IsReferenced
        {
            get { return m_IsReferenced; }
            set { m_IsReferenced = value; }
        }
        /// <summary>
        /// Stays zero until ProcessHeaderContent parses the version text with the invariant
        /// culture. "36.5" then becomes 36.5 whatever the data source's culture is.
        /// </summary>
        float m_Version;
        public float Version
        {
            get { return m_Version; }
        }

        /// <summary>
        /// Initialize runs first because it resets m_Name and m_NameU to empty strings, and
        /// assigning the name afterwards keeps it. For "PlantA_Unit1", Name keeps that spelling and
        /// NameU becomes "PLANTA_UNIT1". A null name throws from ToUpper.
        /// </summary>
        public DCRunInputs(string sName)
        {
            Initialize();
            m_Name = sName; m_NameU = m_Name.ToUpper(); 
        }

        /// <summary>
        /// Gives every table a new, empty instance, so the loaders can call Add or Clear without
        /// null checks. m_Setup is not created here and stays null until setup content is read.
        /// </summary>
        private void Initialize()
        {
            m_Name = ""; m_NameU = ""; m_IsReferenced = true;

            m_dicTagNameUTID = new Dictionary<string, string>(); m_dicTagNameUTIDInt = new Dictionary<string, int>();
            m_dicTIDTagInSsd = new Dictionary<string, TagInSsd>(); m_lstTIDOfTagInSsd = new List<string>();
            m_dicIDSections = new Dictionary<string, Sections>(); m_dicSectionNameUIDInt = new Dictionary<string, int>();
            // The units group starts empty; LoadBuildInUnits, called from ProcessCustomUnits,
            // fills it.
            m_UnitsGroup = new UnitsGroup();

            m_dicTIDFormulaTag = new Dictionary<string, FormulaTag>(); m_lstFormulaTID = new List<string>();

            m_dicIDBadDataSlices = new Dictionary<string, BadDataSlice>();

            m_dicBadDataSliceTagsActive = new Dictionary<int, bool>();
            m_lstTIDOfInBadDataSliceTags = new List<string>();
            m_lstSliceIDOfBadDataSlice = new List<string>();

            m_dicIDPatterns = new Dictionary<string, Pattern>();

            m_dicIDPatternTags = new Dictionary<int, PatternTag>();
            m_dicTagNameInPatternTags = new Dictionary<int, string>();
            m_dicPatternNameInPatternTags = new Dictionary<int, string>();

            m_dicIDPatternMatchs = new Dictionary<int, PatternMatch>();
            m_dicTagNameInPatternMatchs = new Dictionary<int, string>();
            m_dicPatternNameInPatternMatchs = new Dictionary<int, string>();
        }

        /// <summary>
        /// Parses every table of a run from its text content. The version, delimiter and culture
        /// arguments go to each step. Each content string holds one table, with the column names on
        /// its second non-empty line and data rows after that. Returns an empty string on success.
        /// Otherwise it returns the failing step's message, and the object is not published to
        /// AppContentBase.
        /// </summary>
        public string FromFilecontent(string sVersion, string sDelimiter, string sCultureOfDataSource,
            string sSetupContent, string sTagsContent, string sSectionsContent, string sUnitsTypesContent, string sUnitsContent,
            string sBadDataSlicesContent, string sBadDataSliceTagsContent, string sPatternsContent, string sPatternTagsContent,
            string sPatternMatchContent)
        {
            string sResult = "";
            try
            {
                // Units come first because ProcessTagContent resolves each tag's UnitType and
                // SourceUnits names through m_UnitsGroup, which must already hold both the
                // built-in and the custom units.
                sResult = ProcessCustomUnits(m_UnitsGroup, sVersion, sDelimiter, sCultureOfDataSource, sUnitsTypesContent, sUnitsContent);
                if (sResult != "") { goto Label_ExitMethod; }

                // Sections must come before tags: each tag's Section column is looked up in
                // m_dicSectionNameUIDInt, and ProcessTagContent ends by turning the tag names
                // stored on the sections into TIDs.
                sResult = PreProcessSectionContent(sVersion, sDelimiter, sCultureOfDataSource, sSectionsContent);
                if (sResult != "") { goto Label_ExitMethod; }

                // Tags fill the TID tables and the formula table. The later steps keep their TID
                // columns as plain text and do not read these tables.
                sResult = ProcessTagContent(sVersion, sDelimiter, sCultureOfDataSource, sTagsContent);
                if (sResult != "") { goto Label_ExitMethod; }

                // Stores sVersion as a float in m_Version, read with the invariant culture.
                sResult = ProcessHeaderContent(sVersion, sDelimiter, sCultureOfDataSource);
                // Setup content is optional: blank content, or content with fewer than three
                // lines, leaves m_Setup untouched and returns success.
                sResult = ProcessSetupContent(sVersion, sDelimiter, sCultureOfDataSource, sSetupContent);
                if (sResult != "") { goto Label_ExitMethod; }

                // Bad-data slices, slice-tag links, patterns, pattern tags and pattern matches are
                // optional in the same way. Each of these steps empties its tables only after
                // reading its header, so a failure on a data row leaves that table partly filled.
                sResult = ProcessBadDataSliceContent(sVersion, sDelimiter, sCultureOfDataSource, sBadDataSlicesContent);
                if (sResult != "") { goto Label_ExitMethod; }

                sResult = ProcessBadDataSliceTagContent(sVersion, sDelimiter, sCultureOfDataSource, sBadDataSliceTagsContent);
                if (sResult != "") { goto Label_ExitMethod; }

                sResult = ProcessPatternContent(sVersion, sDelimiter, sCultureOfDataSource, sPatternsContent);
                if (sResult != "") { goto Label_ExitMethod; }

                sResult = ProcessPatternTagContent(sVersion, sDelimiter, sCultureOfDataSource, sPatternTagsContent);
                if (sResult != "") { goto Label_ExitMethod; }

                sResult = ProcessPatternMatchContent(sVersion, sDelimiter, sCultureOfDataSource, sPatternMatchContent);
                if (sResult != "") { goto Label_ExitMethod; }

                // These inputs become the current run: the shared tag and formula tables of
                // AppContentBase are this run's tables.
                AppContentBase.m_CurrentDCRunInputs = this;
                // The run is registered under its upper-cased name, and the indexer assignment
                // replaces any instance already registered under that name.
                AppContentBase.m_dicDCRunNameUDCRunInputs[m_NameU] = this;
                // These assignments share references to the dictionaries and lists rather than
                // copies. Later changes to this object's tag and formula tables are therefore
                // visible through the AppContentBase fields as well.
                AppContentBase.m_dicTIDTagInSsd = m_dicTIDTagInSsd; AppContentBase.m_lstTIDOfTagInSsd = m_lstTIDOfTagInSsd;
                AppContentBase.m_dicTagNameUTID = m_dicTagNameUTID;
                AppContentBase.m_dicTIDFormulaTag = m_dicTIDFormulaTag; AppContentBase.m_lstFormulaTID = m_lstFormulaTID;
            }
            catch (System.Exception Ex)
            {
                // An exception raised directly in this method, for example by the AppContentBase
                // assignments, becomes result text with its stack trace instead of propagating to
                // the caller.
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        // Every exit path reaches this label, so a non-empty result gets the routine suffix
        // exactly once here. A failing step's message already carries that step's own suffix, so
        // the caller sees two Routine lines: the step's first, then this method's.
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString(); //add routine name
            }
            return sResult;
        }

        //Called by other classes, so it is static.
        public static string ProcessCustomUnits(UnitsGroup xUnitsGroup, string sVersion, string sDelimiter, string sCultureOfDataSource,
            string sUnitsTypesContent, string sUnitsContent)
        {
            // Loads the built-in units into xUnitsGroup, then adds each row of the units content
            // whose name is not yet known for its unit type. It works only on the group passed in
            // and on its arguments, never on instance fields, which is what lets it be static.
            // Returns an empty string on success, which includes content that has a single line
            // and so no header or rows.
            string sResult = "";
            try
            {
                // Built-in units are loaded before any custom row, so the name check further down
                // skips custom rows that repeat a built-in unit of the same type.
                sResult = xUnitsGroup.LoadBuildInUnits();
                if (sResult.Length > 0) { goto Label_ExitMethod; }

                string[] sFields, sLines;
                string sSaved;
                string sItem, sSysUTName;
                string sUIDInt, sIDStr;
                int iUIDInt, iRow;
                string sSysUName;
                double dFactorInTable, dOffsetInTable;
                bool bIsBaseUnit, bRemovable;
                bool bUsedInAPlus;
                string sNameInHYSYS;
                string sNameInACM;
                string sNameInEDR;
                UnitType xUnitType;
                Dictionary<int, int> xImportExportFieldIDs;

                double dVersion;
                // A version that fails to parse leaves dVersion at 0, which falls into the
                // older-data branch below. Below 36.5, factors and offsets are read in the data
                // source's culture; from 36.5 on they are read in en-US. For example, with culture
                // "de-DE" and version "35", the factor "1,5" reads as 1.5. With version "37", the
                // same text is read by en-US rules, where the comma is the group separator.
                double.TryParse(sVersion, NumberStyles.Any, AOLConstants.Culture_enUS, out dVersion);
                CultureInfo enCulture;
                if (dVersion < 36.5)
                {
                    // new CultureInfo throws for an unknown culture name, and the catch below
                    // turns that exception into the result text.
                    enCulture = new CultureInfo(sCultureOfDataSource);
                }
                else
                {
                    enCulture = AOLConstants.Culture_enUS;
                }
                // Blank units content is reported as an error. Content with only one line returns
                // success with only the built-in units loaded.
                sSaved = sUnitsContent.Trim();
                if (string.IsNullOrWhiteSpace(sSaved))
                {
                    sResult = AOLLocalization.Properties.Resources.TheContentForUnitsTableIsBlank;
                    goto Label_ExitMethod;
                }
                // RemoveEmptyEntries drops blank lines, so line indexes count only non-empty
                // lines. Index 0 is skipped, index 1 holds the column names and data rows start at
                // index 2.
                sLines = sSaved.Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.RemoveEmptyEntries);
                if (sLines.Length == 1)
                {
                    goto Label_ExitMethod;
                }
                // The delimiter must be exactly one character, because it serves both as the Split
                // separator and as the character hidden inside quoted values. An empty or
                // multi-character delimiter is reported with its text.
                char[] zSeperators = sDelimiter.ToCharArray();
                if (zSeperators.Length != 1)
                {
                    sResult = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Label_ExitMethod;
                }
                // Every column index starts at -1, and a column missing from the header keeps that
                // value. A row that reaches such a column throws IndexOutOfRangeException, which
                // the catch reports.
                int iUIDIndex = -1, iNameIndex = -1, iTypeIDIndex = -1, iFactorIndex = -1, iOffsetIndex = -1, iIsBaseUnitsIndex = -1, iRemovableIndex = -1;
                int iUsedInAPlusIndex = -1, iNameInHYSYSIndex = -1, iNameInACMIndex = -1, iNameInEDRIndex = -1;
                // Header names are unquoted and then compared without regard to case. The < 0
                // checks below make the first column with a given name win, and later repeats of
                // that name are ignored.
                sFields = sLines[1].Split(zSeperators);
                // Collects the text columns whose values may be quoted. Only these are unquoted
                // and have their doubled quotes collapsed on each row; UID and the flag columns
                // are used exactly as split.
                xImportExportFieldIDs = new Dictionary<int, int>();
                for (int i = 0; i < sFields.Length; i++)
                {
                    sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[i]);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }

                    if (iUIDIndex < 0 && sFields[i].Equals("UID", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iUIDIndex = i;
                    }
                    else if (iNameIndex < 0 && sFields[i].Equals("Name", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iNameIndex = i; xImportExportFieldIDs.Add(i, i);
                    }
                    else if (iTypeIDIndex < 0 && sFields[i].Equals("TypeID", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTypeIDIndex = i; xImportExportFieldIDs.Add(i, i);
                    }
                    else if (iFactorIndex < 0 && sFields[i].Equals("Factor", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iFactorIndex = i; xImportExportFieldIDs.Add(i, i);
                    }
                    else if (iOffsetIndex < 0 && sFields[i].Equals("Offset", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iOffsetIndex = i; xImportExportFieldIDs.Add(i, i);
                    }
                    else if (iIsBaseUnitsIndex < 0 && sFields[i].Equals("IsBaseUnits", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iIsBaseUnitsIndex = i;
                    }
                    else if (iRemovableIndex < 0 && sFields[i].Equals("Removable", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iRemovableIndex = i;
                    }
                    else if (iUsedInAPlusIndex < 0 && sFields[i].Equals("UsedInAPlus", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iUsedInAPlusIndex = i;
                    }
                    else if (iNameInHYSYSIndex < 0 && sFields[i].Equals("NameInHYSYS", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iNameInHYSYSIndex = i; xImportExportFieldIDs.Add(i, i);
                    }
                    else if (iNameInACMIndex < 0 && sFields[i].Equals("NameInACM", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iNameInACMIndex = i; xImportExportFieldIDs.Add(i, i);
                    }
                    else if (iNameInEDRIndex < 0 && sFields[i].Equals("NameInEDR", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iNameInEDRIndex = i; xImportExportFieldIDs.Add(i, i);
                    }
                }

                // Rows are handled one at a time. A row whose unit already exists for its type is
                // skipped. A failure ends the whole load, and units added from earlier rows stay
                // in xUnitsGroup.
                for (int i = 2; i < sLines.Length; i++)
                {
                    // Delimiters inside double-quoted values are swapped for
                    // AOLConstants.SemicolonReplacement before splitting, so a quoted name that
                    // contains the delimiter stays a single field.
                    sResult = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[i], zSeperators[0], AOLConstants.SemicolonReplacement, out sItem);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }
                    sFields = sItem.Split(zSeperators);
                    for (int j = 0; j < sFields.Length; j++)
                    {
                        // Only the text columns are unquoted. Factor and Offset are parsed from
                        // their fields as split.
                        if (xImportExportFieldIDs.ContainsKey(j))
                        {
                            sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[j]);
                            if (sResult != "")
                            {
                                goto Label_ExitMethod;
                            }
                            // Doubled double quotes inside a value collapse to one, so the text
                            // a""b becomes a"b.
                            sFields[j] = sFields[j].Replace("\"\"", "\"");
                        }
                    }

                    // The TypeID field is passed as the unit type's system name.
                    // GetUTIDBySysUTName turns it into the row number whose text form is the key
                    // of dicUnitType, and an unknown type name ends the load with that lookup's
                    // message.
                    sSysUTName = sFields[iTypeIDIndex];
                    sResult= xUnitsGroup.GetUTIDBySysUTName(sSysUTName, out iRow);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }
                    sUIDInt = iRow.ToString();
                    // dicUnitType is keyed by the row number as text, so row 3 is looked up as
                    // "3". A row number with no entry throws KeyNotFoundException.
                    xUnitType = xUnitsGroup.dicUnitType[sUIDInt];

                    sIDStr = sFields[iUIDIndex];
                    // The UID column must hold an integer; otherwise the load stops with a parse
                    // message that quotes the text.
                    if (!int.TryParse(sIDStr, out iUIDInt))
                    {
                        sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sIDStr); goto Label_ExitMethod;
                    }

                    sSysUName = sFields[iNameIndex];
                    // An empty result means the name is already defined for this type, so the row
                    // is skipped and the existing unit is kept. A non-empty result means the name
                    // is new, and the row goes on to be added.
                    sResult = xUnitType.GetUIDByNameByAppType(sSysUName, out iUIDInt);
                    if (sResult == "")
                    {
                        continue;
                    }
                    // The not-found message from the lookup is cleared here. Without this, it
                    // would still be in sResult when the method returns and would be reported as a
                    // failure.
                    sResult = "";

                    // New units are numbered after the group's largest UID, so with LargestUID at
                    // 250 this row's unit gets 251.
                    iUIDInt = xUnitsGroup.LargestUID;
                    iUIDInt = iUIDInt + 1;

                    // Factor and offset are parsed with NumberStyles.Any in the culture chosen
                    // above. Text that does not parse ends the load, and the message quotes the
                    // text.
                    if (!double.TryParse(sFields[iFactorIndex], NumberStyles.Any, enCulture, out dFactorInTable))
                    {
                        sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsADouble, sFields[iFactorIndex]); goto Label_ExitMethod;
                    }
                    if (!double.TryParse(sFields[iOffsetIndex], NumberStyles.Any, enCulture, out dOffsetInTable))
                    {
                        sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsADouble, sFields[iOffsetIndex]); goto Label_ExitMethod;
                    }

                    sNameInHYSYS = sFields[iNameInHYSYSIndex];
                    sNameInACM = sFields[iNameInACMIndex];
                    sNameInEDR = sFields[iNameInEDRIndex];
                    // A flag is true for any text other than "0", so "1", "2" and an empty field
                    // all give true.
                    bIsBaseUnit = (sFields[iIsBaseUnitsIndex] != "0");
                    bRemovable = (sFields[iRemovableIndex] != "0");
                    bUsedInAPlus = (sFields[iUsedInAPlusIndex] != "0");
                    // Custom units pass true for the three trailing flags of AddUnits, together
                    // with the new UID, the type's row number and its system name.
                    xUnitType.AddUnits(iUIDInt, sSysUName, iRow, sSysUTName, dFactorInTable, dOffsetInTable, bIsBaseUnit, bRemovable, bUsedInAPlus,
                        sNameInHYSYS, sNameInACM, sNameInEDR,
                        true, true, true);
                }
            }
            catch (System.Exception Ex)
            {
                // Exceptions, such as reading a column whose index is -1 or looking up an unknown
                // dictionary key, are reported as text with their stack trace instead of being
                // thrown to the caller.
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString(); //add routine name
            }
            return sResult;
        }

        /// <summary>
        /// Reads the tags table in two passes. The first pass creates a TagInSsd for every row and
        /// registers its upper-cased name under a TID equal to the row's line index. The second
        /// pass can therefore resolve InitTag, OverrideTag, SSOutputTag, AverageTag and formula
        /// references to tags that appear later in the content. The second pass fills every other
        /// property and builds a FormulaTag for each calculated tag. Finally, the sections' stored
        /// tag names are turned into TIDs.
        /// </summary>
        private string ProcessTagContent(string sVersion, string sDelimiter, string sCultureOfDataSource, string sTagsContent)
        {
            string sResult = "";
            try
            {
                string[] sFields, sLines;
                string sItem;
                TagInSsd xTagItem;
                FormulaTag xFormulaTag;
                string sKeyStr, sKeyStr1, sFormulaStr;
                int iUnitTypeInt, iSourceUnitsInt;
                int iSaved;
                short iShortSaved;

                // Blank content and content with a single line are both reported as errors. A
                // header line with no data rows is accepted and yields no tags.
                string sSaved = sTagsContent.Trim();
                if (string.IsNullOrWhiteSpace(sSaved))
                {
                    sResult = AOLLocalization.Properties.Resources.TagContentIsBlank;
                    goto Label_ExitMethod;
                }
                sLines = sSaved.Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.RemoveEmptyEntries);
                if (sLines.Length == 1)
                {
                    sResult = AOLLocalization.Properties.Resources.ThereIsNoTag; goto Label_ExitMethod;
                }
                char[] zSeperators = sDelimiter.ToCharArray();
                if (zSeperators.Length != 1)
                {
                    sResult = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Label_ExitMethod;
                }

                //TagName;TagType;Description;ValueDataType;DcsImsUnits;PhysicalTypeDisplayName;UnitType;SourceUnits;
                //OutPutToIMD;ManualInputValue;ManualInputValueString;InitTag;Formula;Scale;LowerPlotScale;UpperPlotScale;
                //CIMIODevice;CIMIOSource;CIMIOUnit;CIMIOFormat;ValidationOption;TestValue,TestValueString,TestValueStatus;
                //DataSource;MeasDelay;BadFlagFrozenValues;LowLimit;LowLimitClampFlag;UpperLimit;UpperLimitClampFlag;IfNotGood;OverrideTag;OverrideValue,OverrideValueString;
                //SSOutputTag;SSTimeSpan;SSMethod;SSType;LightFilter;HeavyFilter;Tolerance;TrendTolerance;TrendOn;Section;
                //AverageTag;AveragePeriod;ParameterName;ParamDataType;ParamDefaultValue,ParamDefaultCharValue;ParamUnits;UseBasicTableUnits;

                //OnBadInput;OnNoLastGoodValue;InputBeforeCase1;InputBeforeCase2;OutputAfterCase1;OutputAfterCase2;OutputAfterFullCase;OutputAfterFullCase;IncludeForDCRun;
                int iTagNameIndex = -1,
                    iTagTypeIndex = -1,
                    iDescriptionIndex = -1,
                    iValueDataTypeIndex = -1,
                    iDcsImsUnitsIndex = -1,
                    iPhysicalTypeDisplayNameIndex = -1,
                    iUnitTypeIndex = -1,
                    iSourceUnitsIndex = -1,
                    iOutPutToIMDIndex = -1,
                    iManualInputValueIndex = -1,
                    iManualInputValueStringIndex = -1,
                    iInitTagIndex = -1,
                    iFormulaIndex = -1,
                    iScaleIndex = -1,
                    iLowerPlotScaleIndex = -1,
                    iUpperPlotScaleIndex = -1,

                    iCIMIODeviceIndex = -1,
                    iCIMIOSourceIndex = -1,
                    iCIMIOUnitIndex = -1,
                    iCIMIOFormatIndex = -1,
                    iValidationOptionIndex = -1,
                    iTestValueIndex = -1,
                    iTestValueStringIndex = -1,
                    iTestValueStatusIndex = -1,
                    iDataSourceIndex = -1,
                    iMeasDelayIndex = -1,
                    iBadFlagFrozenValuesIndex = -1,
                    iLowLimitIndex = -1,
                    iLowLimitClampFlagIndex = -1,
                    iUpperLimitIndex = -1,
                    iUpperLimitClampFlagIndex = -1,
                    iIfNotGoodIndex = -1,
                    iOverrideTagIndex = -1,
                    iOverrideValueIndex = -1,
                    iOverrideValueStringIndex = -1,
                    iSSOutputTagIndex = -1,
                    iSSTimeSpanIndex = -1,
                    iSSMethodIndex = -1,
                    iSSTypeIndex = -1,
                    iLightFilterIndex = -1,
                    iHeavyFilterIndex = -1,
                    iToleranceIndex = -1,
                    iTrendToleranceIndex = -1,
                    iTrendOnIndex = -1,

                    iSectionIndex = -1,
                    iAverageTagIndex = -1,
                    iAveragePeriodIndex = -1,
                    iParameterNameIndex = -1,
                    iParamDataTypeIndex = -1,
                    iParamDefaultValueIndex = -1,
                    iParamDefaultCharValueIndex = -1,
                    iParamUnitsIndex = -1,
                    iUseBasicTableUnitsIndex = -1,

                    iOnBadInputIndex = -1,
                    iOnNoLastGoodValueIndex = -1,
                    iInputBeforeCase1Index = -1,
                    iInputBeforeCase2Index = -1,
                    iOutputAfterCase1Index = -1,
                    iOutputAfterCase2Index = -1,
                    iOutputAfterFullCaseIndex = -1,
                    iIncludeForDCRunIndex = -1;

                // Column positions come from the header on line index 1. Columns read below behind
                // an index >= 0 check are optional. The others, such as TagType, LowLimit or
                // SSTimeSpan, throw IndexOutOfRangeException on the first data row when absent,
                // and the catch turns that into the result text.
                sFields = sLines[1].Split(zSeperators);

                // Only the text-like columns go into this set. Their values are unquoted on each
                // row and later have the escaped delimiter restored, while numeric and flag
                // columns are parsed exactly as split.
                Dictionary<int, int> dicImportExportFieldIDs = new Dictionary<int, int>();
                for (int iFieldIndex = 0; iFieldIndex < sFields.Length; iFieldIndex++)
                {
                    sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[iFieldIndex]);
                    if (sResult != "") { goto Label_ExitMethod; }
                    // For each name, the first matching column wins because of the < 0 checks.
                    // Matching ignores case under the invariant culture.
                    if (iTagNameIndex < 0 && sFields[iFieldIndex].Equals("TagName", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTagNameIndex = iFieldIndex; dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iTagTypeIndex < 0 && sFields[iFieldIndex].Equals("TagType", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTagTypeIndex = iFieldIndex;
                    }
                    else if (iDescriptionIndex < 0 && sFields[iFieldIndex].Equals("Description", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iDescriptionIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iValueDataTypeIndex < 0 && sFields[iFieldIndex].Equals("ValueDataType", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iValueDataTypeIndex = iFieldIndex;
                    }
                    else if (iDcsImsUnitsIndex < 0 && sFields[iFieldIndex].Equals("DcsImsUnits", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iDcsImsUnitsIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iPhysicalTypeDisplayNameIndex < 0 && sFields[iFieldIndex].Equals("PhysicalTypeDisplayName", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iPhysicalTypeDisplayNameIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iUnitTypeIndex < 0 && sFields[iFieldIndex].Equals("UnitType", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iUnitTypeIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iSourceUnitsIndex < 0 && sFields[iFieldIndex].Equals("SourceUnits", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSourceUnitsIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iOutPutToIMDIndex < 0 && sFields[iFieldIndex].Equals("OutPutToIMD", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iOutPutToIMDIndex = iFieldIndex;
                    }
                    else if (iManualInputValueIndex < 0 && sFields[iFieldIndex].Equals("ManualInputValue", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iManualInputValueIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iManualInputValueStringIndex < 0 && sFields[iFieldIndex].Equals("ManualInputValueString", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iManualInputValueStringIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iInitTagIndex < 0 && sFields[iFieldIndex].Equals("InitTag", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iInitTagIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iFormulaIndex < 0 && sFields[iFieldIndex].Equals("Formula", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iFormulaIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iScaleIndex < 0 && sFields[iFieldIndex].Equals("Scale", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iScaleIndex = iFieldIndex;
                    }
                    else if (iLowerPlotScaleIndex < 0 && sFields[iFieldIndex].Equals("LowerPlotScale", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iLowerPlotScaleIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iUpperPlotScaleIndex < 0 && sFields[iFieldIndex].Equals("UpperPlotScale", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iUpperPlotScaleIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iCIMIODeviceIndex < 0 && sFields[iFieldIndex].Equals("CIMIODevice", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iCIMIODeviceIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iCIMIOSourceIndex < 0 && sFields[iFieldIndex].Equals("CIMIOSource", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iCIMIOSourceIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iCIMIOUnitIndex < 0 && sFields[iFieldIndex].Equals("CIMIOUnit", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iCIMIOUnitIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iCIMIOFormatIndex < 0 && sFields[iFieldIndex].Equals("CIMIOFormat", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iCIMIOFormatIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iValidationOptionIndex < 0 && sFields[iFieldIndex].Equals("ValidationOption", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iValidationOptionIndex = iFieldIndex;
                    }
                    else if (iTestValueIndex < 0 && sFields[iFieldIndex].Equals("TestValue", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTestValueIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iTestValueStringIndex < 0 && sFields[iFieldIndex].Equals("TestValueString", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTestValueStringIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iTestValueStatusIndex < 0 && sFields[iFieldIndex].Equals("TestValueStatus", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTestValueStatusIndex = iFieldIndex;
                    }
                    else if (iDataSourceIndex < 0 && sFields[iFieldIndex].Equals("DataSource", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iDataSourceIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iMeasDelayIndex < 0 && sFields[iFieldIndex].Equals("MeasDelay", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMeasDelayIndex = iFieldIndex;
                    }
                    else if (iBadFlagFrozenValuesIndex < 0 && sFields[iFieldIndex].Equals("BadFlagFrozenValues", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iBadFlagFrozenValuesIndex = iFieldIndex;
                    }
                    else if (iLowLimitIndex < 0 && sFields[iFieldIndex].Equals("LowLimit", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iLowLimitIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iLowLimitClampFlagIndex < 0 && sFields[iFieldIndex].Equals("LowLimitClampFlag", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iLowLimitClampFlagIndex = iFieldIndex;
                    }
                    else if (iUpperLimitIndex < 0 && sFields[iFieldIndex].Equals("UpperLimit", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iUpperLimitIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iUpperLimitClampFlagIndex < 0 && sFields[iFieldIndex].Equals("UpperLimitClampFlag", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iUpperLimitClampFlagIndex = iFieldIndex;
                    }
                    else if (iIfNotGoodIndex < 0 && sFields[iFieldIndex].Equals("IfNotGood", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iIfNotGoodIndex = iFieldIndex;
                    }
                    else if (iOverrideTagIndex < 0 && sFields[iFieldIndex].Equals("OverrideTag", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iOverrideTagIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iOverrideValueIndex < 0 && sFields[iFieldIndex].Equals("OverrideValue", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iOverrideValueIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iOverrideValueStringIndex < 0 && sFields[iFieldIndex].Equals("OverrideValueString", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iOverrideValueStringIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iSSOutputTagIndex < 0 && sFields[iFieldIndex].Equals("SSOutputTag", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSSOutputTagIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iSSTimeSpanIndex < 0 && sFields[iFieldIndex].Equals("SSTimeSpan", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSSTimeSpanIndex = iFieldIndex;
                    }
                    else if (iSSMethodIndex < 0 && sFields[iFieldIndex].Equals("SSMethod", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSSMethodIndex = iFieldIndex;
                    }
                    else if (iSSTypeIndex < 0 && sFields[iFieldIndex].Equals("SSType", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSSTypeIndex = iFieldIndex;
                    }
                    else if (iLightFilterIndex < 0 && sFields[iFieldIndex].Equals("LightFilter", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iLightFilterIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iHeavyFilterIndex < 0 && sFields[iFieldIndex].Equals("HeavyFilter", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iHeavyFilterIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iToleranceIndex < 0 && sFields[iFieldIndex].Equals("Tolerance", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iToleranceIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iTrendToleranceIndex < 0 && sFields[iFieldIndex].Equals("TrendTolerance", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTrendToleranceIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iTrendOnIndex < 0 && sFields[iFieldIndex].Equals("TrendOn", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTrendOnIndex = iFieldIndex;
                    }
                    else if (iSectionIndex < 0 && sFields[iFieldIndex].Equals("Section", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSectionIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iAverageTagIndex < 0 && sFields[iFieldIndex].Equals("AverageTag", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iAverageTagIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iAveragePeriodIndex < 0 && sFields[iFieldIndex].Equals("AveragePeriod", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iAveragePeriodIndex = iFieldIndex;
                    }
                    else if (iParameterNameIndex < 0 && sFields[iFieldIndex].Equals("ParameterName", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iParameterNameIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iParamDataTypeIndex < 0 && sFields[iFieldIndex].Equals("ParamDataType", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iParamDataTypeIndex = iFieldIndex;
                    }
                    else if (iParamDefaultValueIndex < 0 && sFields[iFieldIndex].Equals("ParamDefaultValue", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iParamDefaultValueIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iParamDefaultCharValueIndex < 0 && sFields[iFieldIndex].Equals("ParamDefaultCharValue", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iParamDefaultCharValueIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iParamUnitsIndex < 0 && sFields[iFieldIndex].Equals("ParamUnits", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iParamUnitsIndex = iFieldIndex;
                        dicImportExportFieldIDs.Add(iFieldIndex, iFieldIndex);
                    }
                    else if (iUseBasicTableUnitsIndex < 0 && sFields[iFieldIndex].Equals("UseBasicTableUnits", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iUseBasicTableUnitsIndex = iFieldIndex;
                    }
                    else if (iOnBadInputIndex < 0 && sFields[iFieldIndex].Equals("OnBadInput", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iOnBadInputIndex = iFieldIndex;
                    }
                    else if (iOnNoLastGoodValueIndex < 0 && sFields[iFieldIndex].Equals("OnNoLastGoodValue", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iOnNoLastGoodValueIndex = iFieldIndex;
                    }
                    else if (iInputBeforeCase1Index < 0 && sFields[iFieldIndex].Equals("InputBeforeCase1", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iInputBeforeCase1Index = iFieldIndex;
                    }
                    else if (iInputBeforeCase2Index < 0 && sFields[iFieldIndex].Equals("InputBeforeCase2", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iInputBeforeCase2Index = iFieldIndex;
                    }
                    else if (iOutputAfterCase1Index < 0 && sFields[iFieldIndex].Equals("OutputAfterCase1", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iOutputAfterCase1Index = iFieldIndex;
                    }
                    else if (iOutputAfterCase2Index < 0 && sFields[iFieldIndex].Equals("OutputAfterCase2", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iOutputAfterCase2Index = iFieldIndex;
                    }
                    else if (iOutputAfterFullCaseIndex < 0 && sFields[iFieldIndex].Equals("OutputAfterFullCase", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iOutputAfterFullCaseIndex = iFieldIndex;
                    }
                    else if (iIncludeForDCRunIndex < 0 && sFields[iFieldIndex].Equals("IncludeForDCRun", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iIncludeForDCRunIndex = iFieldIndex;
                    }
                }

                //Process NameStr in lstTags
                m_dicTIDFormulaTag.Clear();
                // The formula tables are emptied before the passes, so only the calculated tags of
                // this content end up in them.
                m_lstFormulaTID.Clear();
                // First pass. Rows start at index 2, and the index also serves as the tag's TID:
                // the first data row gets TID 2 and key "2", and the fourth gets 5.
                for (int i = 2; i < sLines.Length; i++)
                {
                    // Delimiters inside quoted values become the replacement token before the
                    // split. The token is turned back into the delimiter only in the second pass.
                    sResult = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[i], zSeperators[0], AOLConstants.SemicolonReplacement, out sItem);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }
                    sFields = sItem.Split(zSeperators);
                    for (int j = 0; j < sFields.Length; j++)
                    {
                        if (dicImportExportFieldIDs.ContainsKey(j))
                        {
                            sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[j]);
                            if (sResult != "")
                            {
                                goto Label_ExitMethod;
                            }
                        }
                    }
                    // The unquoted fields are joined back into sLines[i], so the second pass
                    // splits an already cleaned line instead of escaping and unquoting again.
                    // Escaped delimiters are still the replacement token at this point, so the
                    // second split yields the same fields.
                    sLines[i] = string.Join(sDelimiter, sFields);

                    xTagItem = new TagInSsd();
                    xTagItem.Name = sFields[iTagNameIndex];
                    xTagItem.TID = i;
                    sKeyStr = i.ToString();
                    m_dicTIDTagInSsd.Add(sKeyStr, xTagItem);
                    m_lstTIDOfTagInSsd.Add(sKeyStr);

                    // Names are registered upper-cased. A second tag whose name differs from an
                    // earlier one only in case makes the Add below throw, and the catch reports
                    // it.
                    sKeyStr1 = xTagItem.Name.ToUpper();
                    m_dicTagNameUTID.Add(sKeyStr1, sKeyStr);
                    m_dicTagNameUTIDInt.Add(sKeyStr1, i);
                }

                // Second pass. Every tag now has a TID, so a reference to any tag in the content
                // resolves, whatever row that tag is on.
                for (int i = 2; i < sLines.Length; i++)
                {
                    // Splitting the rejoined line gives back the first pass's fields. No unquoting
                    // is needed now, only the delimiter restore for the text columns.
                    sFields = sLines[i].Split(zSeperators);
                    for (int j = 0; j < sFields.Length; j++)
                    {
                        if (dicImportExportFieldIDs.ContainsKey(j))
                        {
                            sFields[j] = sFields[j].Replace(AOLConstants.SemicolonReplacement, sDelimiter); //value could be like: "20"";""50"
                        }
                    }

                    // The row's tag is found again through its first field, upper-cased. That
                    // lookup gives the TID string that also serves as the key of this tag's
                    // FormulaTag.
                    sKeyStr = m_dicTagNameUTID[sFields[0].ToUpper()];
                    xTagItem = m_dicTIDTagInSsd[sKeyStr];
                    // TagType has no column check and goes through short.Parse, so a missing or
                    // non-numeric value throws and the catch reports it. Its value later decides
                    // whether the row gets a formula.
                    xTagItem.TagType = short.Parse(sFields[iTagTypeIndex]);
                    xTagItem.SetTreatedAsDCSTag();
                    sSaved = sFields[iDescriptionIndex];
                    // A field that holds only the NUL character stands for empty text. Any other
                    // value, including an empty field, is stored as read. The same rule applies to
                    // the other text columns below.
                    xTagItem.Description = (sSaved == "\0") ? string.Empty : sSaved;
                    xTagItem.ValueDataType = short.Parse(sFields[iValueDataTypeIndex]);
                    sSaved = sFields[iDcsImsUnitsIndex];
                    xTagItem.DcsImsUnits = (sSaved == "\0") ? string.Empty : sSaved;

                    // Unit type and source unit names are mapped to numbers through the units
                    // group loaded earlier. An unknown name ends the load with the lookup's
                    // message.
                    sResult = m_UnitsGroup.GetUnitRowColBySysUTNameSysUName(sFields[iUnitTypeIndex], sFields[iSourceUnitsIndex], out iUnitTypeInt, out iSourceUnitsInt);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }
                    xTagItem.UnitType = iUnitTypeInt;
                    xTagItem.SourceUnits = iSourceUnitsInt;
                    xTagItem.PhysicalTypeDisplayName = sFields[iPhysicalTypeDisplayNameIndex];

                    // Optional flag columns use TryParse, so a bad value gives a localized message
                    // that quotes the text. Zero means false and any other integer means true, so
                    // "2" or "-1" also set OutputToIMD.
                    if (iOutPutToIMDIndex >= 0)
                    {
                        if (!int.TryParse(sFields[iOutPutToIMDIndex], out iSaved))
                        {
                            sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFields[iOutPutToIMDIndex]);
                            goto Label_ExitMethod;
                        }
                        xTagItem.OutputToIMD = (iSaved == 0) ? false : true;
                    }
                    // ManualInputValue has no column check and is parsed in en-US whatever
                    // sCultureOfDataSource says. "12.5" gives 12.5, while "12,5" gives 125 because
                    // the comma is read as a group separator.
                    xTagItem.ManualInputValue = double.Parse(sFields[iManualInputValueIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    sSaved = sFields[iManualInputValueStringIndex];
                    xTagItem.ManualInputValueString = (sSaved == "\0" ? string.Empty : sSaved);

                    if (iInitTagIndex >= 0 && sFields[iInitTagIndex] != "")
                    {
                        xTagItem.InitTag = int.Parse(m_dicTagNameUTID[sFields[iInitTagIndex].ToUpper()]);
                    }

                    // Only calculated tags are converted and registered for evaluation. The
                    // Formula column is read only for them, so it may be absent when the content
                    // has no calculated tag.
                    if (xTagItem.TagType == (short)AOLConstants.EnumTagGroups.Calculated)
                    {
                        // The formula text goes through TagGroup.ConvertFormula with the "S2I"
                        // action and this object's two lookup callbacks, which map between tag
                        // names and TIDs using the tables built in the first pass. An unknown name
                        // makes a callback throw, and the catch reports it.
                        sResult = TagGroup.ConvertFormula("S2I", sFields[iFormulaIndex], GetTagNameFromTID, GetTIDFromTagName, out sFormulaStr, false);
                        if (sResult != "")
                        {
                            goto Label_ExitMethod;
                        }
                        // The converted formula is kept on both the FormulaTag and the tag. The
                        // FormulaTag uses the tag's TID string as its key, so EvaluateAllFormula
                        // can reach it through m_lstFormulaTID.
                        xFormulaTag = new FormulaTag();
                        xFormulaTag.m_Formula = sFormulaStr;
                        xFormulaTag.m_CalculatedTag = xTagItem.Name;
                        xFormulaTag.TID = xTagItem.TID;
                        xTagItem.Formula = sFormulaStr;
                        m_dicTIDFormulaTag.Add(sKeyStr, xFormulaTag);
                        m_lstFormulaTID.Add(sKeyStr);
                    }

                    // Optional numeric columns. When a column is absent, the tag keeps whatever
                    // value TagInSsd starts with for that property.
                    if (iScaleIndex >= 0)
                    {
                        xTagItem.Scale = short.Parse(sFields[iScaleIndex]);
                    }
                    if (iLowerPlotScaleIndex >= 0)
                    {
                        xTagItem.LowerPlotScale = double.Parse(sFields[iLowerPlotScaleIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    }
                    if (iUpperPlotScaleIndex >= 0)
                    {
                        xTagItem.UpperPlotScale = double.Parse(sFields[iUpperPlotScaleIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    }
                    // Each CIMIO column is optional and follows the rule that a NUL-only field
                    // means empty text.
                    if (iCIMIODeviceIndex >= 0)
                    {
                        sSaved = sFields[iCIMIODeviceIndex];
                        xTagItem.CIMIODevice = (sSaved == "\0") ? string.Empty : sSaved;
                    }
                    if (iCIMIOSourceIndex >= 0)
                    {
                        sSaved = sFields[iCIMIOSourceIndex];
                        xTagItem.CIMIOSource = (sSaved == "\0") ? string.Empty : sSaved;
                    }
                    if (iCIMIOUnitIndex >= 0)
                    {
                        sSaved = sFields[iCIMIOUnitIndex];
                        xTagItem.CIMIOUnit = (sSaved == "\0") ? string.Empty : sSaved;
                    }
                    if (iCIMIOFormatIndex >= 0)
                    {
                        sSaved = sFields[iCIMIOFormatIndex];
                        xTagItem.CIMIOFormat = (sSaved == "\0") ? string.Empty : sSaved;
                    }
                    // ValidationOption follows the same rule as the other optional flags: TryParse
                    // with a localized message, zero is false and anything else is true.
                    if (iValidationOptionIndex >= 0)
                    {
                        if (!int.TryParse(sFields[iValidationOptionIndex], out iSaved))
                        {
                            sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFields[iValidationOptionIndex]);
                            goto Label_ExitMethod;
                        }
                        xTagItem.ValidationOption = (iSaved == 0) ? false : true;
                    }
                    if (iTestValueIndex >= 0)
                    {
                        xTagItem.TestValue = double.Parse(sFields[iTestValueIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    }
                    if (iTestValueStringIndex >= 0)
                    {
                        sSaved = sFields[iTestValueStringIndex];
                        xTagItem.TestValueChar = (sSaved == "\0") ? string.Empty : sSaved;
                    }
                    // TestValueStatus must fit in a short, so "40000" fails TryParse and is
                    // reported as not an integer.
                    if (iTestValueStatusIndex >= 0)
                    {
                        if (!short.TryParse(sFields[iTestValueStatusIndex], out iShortSaved))
                        {
                            sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFields[iTestValueStatusIndex]);
                            goto Label_ExitMethod;
                        }
                        xTagItem.TestValueStatus = iShortSaved;
                    }
                    // DataSource has no column check. It is a text column, so it arrives unquoted
                    // and with the delimiter restored.
                    xTagItem.DataSource = sFields[iDataSourceIndex];

                    // MeasDelay is optional, but when the column is present its value must be an
                    // integer.
                    if (iMeasDelayIndex >= 0)
                    {
                        if (!int.TryParse(sFields[iMeasDelayIndex], out iSaved))
                        {
                            sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFields[iMeasDelayIndex]);
                            goto Label_ExitMethod;
                        }
                        xTagItem.MeasDelay = iSaved;
                    }

                    // The bad-flag, limit and clamp columns are required and parsed without
                    // TryParse. A missing or malformed value therefore ends the load through the
                    // catch, with a stack trace instead of a localized message. Limits are read in
                    // en-US.
                    xTagItem.BadFlagFrozenVal = short.Parse(sFields[iBadFlagFrozenValuesIndex]);
                    xTagItem.LowLimit = double.Parse(sFields[iLowLimitIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    xTagItem.LLimitClampFlag = short.Parse(sFields[iLowLimitClampFlagIndex]);
                    xTagItem.UpperLimit = double.Parse(sFields[iUpperLimitIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    xTagItem.ULimitClampFlag = short.Parse(sFields[iUpperLimitClampFlagIndex]);
                    xTagItem.IfNotGood = short.Parse(sFields[iIfNotGoodIndex]);

                    // The OverrideTag column must exist but may be empty. A non-empty name is
                    // stored as the referenced tag's TID.
                    if (sFields[iOverrideTagIndex] != "")
                    {
                        xTagItem.OverrideTag = int.Parse(m_dicTagNameUTID[sFields[iOverrideTagIndex].ToUpper()]);
                    }
                    // OverrideValue is required and read in en-US. OverrideValueString follows the
                    // NUL-means-empty rule.
                    xTagItem.OverrideValue = double.Parse(sFields[iOverrideValueIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    sSaved = sFields[iOverrideValueStringIndex];
                    xTagItem.OverrideValueString = (sSaved == "\0") ? string.Empty : sSaved;

                    // SSOutputTag works like OverrideTag: the column must exist, an empty value is
                    // skipped, and a name is stored as that tag's TID.
                    if (sFields[iSSOutputTagIndex] != "")
                    {
                        xTagItem.SSOutTID = int.Parse(m_dicTagNameUTID[sFields[iSSOutputTagIndex].ToUpper()]);
                    }

                    // SSTimeSpan and SSMethod are required. SSType is optional and parsed only
                    // when its column exists.
                    xTagItem.SSTimeSpan = int.Parse(sFields[iSSTimeSpanIndex]);
                    xTagItem.SSMethod = short.Parse(sFields[iSSMethodIndex]);
                    if (iSSTypeIndex >= 0)
                    {
                        xTagItem.SSType = short.Parse(sFields[iSSTypeIndex]);
                    }
                    // Tolerances and filters are required and read in en-US, like every other
                    // double in this method.
                    xTagItem.SSTol = double.Parse(sFields[iToleranceIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    xTagItem.SSTrendTol = double.Parse(sFields[iTrendToleranceIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    xTagItem.LightFilter = double.Parse(sFields[iLightFilterIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    xTagItem.HeavyFilter = double.Parse(sFields[iHeavyFilterIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    if (iTrendOnIndex >= 0)
                    {
                        // TrendOn is true for any non-zero integer. A non-numeric value throws
                        // from int.Parse instead of giving a localized message.
                        xTagItem.TrendOn = (int.Parse(sFields[iTrendOnIndex]) == 0) ? false : true;
                    }

                    // A blank or whitespace-only Section becomes section 0. Otherwise the trimmed,
                    // upper-cased name must exist in m_dicSectionNameUIDInt, so " section_5 "
                    // finds the section registered as "SECTION_5".
                    if (iSectionIndex >= 0)
                    {
                        sSaved = sFields[iSectionIndex].Trim().ToUpper();
                        if (sSaved == "")
                        {
                            xTagItem.Section = 0;
                        }
                        else
                        {
                            xTagItem.Section = m_dicSectionNameUIDInt[sSaved];
                        }
                    }

                    // AveragePeriod is required. AverageTag may be empty; otherwise the referenced
                    // tag's TID is stored.
                    xTagItem.AveragePeriod = int.Parse(sFields[iAveragePeriodIndex]);
                    if (sFields[iAverageTagIndex] != "")
                    {
                        xTagItem.AvgOutTID = int.Parse(m_dicTagNameUTID[sFields[iAverageTagIndex].ToUpper()]);
                    }
                    // The parameter columns are all optional. Text values follow the
                    // NUL-means-empty rule, and the default value is read in en-US.
                    if (iParameterNameIndex >= 0)
                    {
                        sSaved = sFields[iParameterNameIndex];
                        xTagItem.ParameterName = (sSaved == "\0") ? string.Empty : sSaved;
                    }
                    if (iParamDataTypeIndex >= 0)
                    {
                        xTagItem.ParamDataType = short.Parse(sFields[iParamDataTypeIndex]);
                    }
                    if (iParamDefaultValueIndex >= 0)
                    {
                        xTagItem.ParamDefaultValue = double.Parse(sFields[iParamDefaultValueIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    }
                    if (iParamDefaultCharValueIndex >= 0)
                    {
                        sSaved = sFields[iParamDefaultCharValueIndex];
                        xTagItem.ParamDefaultCharValue = (sSaved == "\0") ? string.Empty : sSaved;
                    }
                    // UseBasicTableUnits is an optional flag, parsed with TryParse; zero means
                    // false.
                    if (iUseBasicTableUnitsIndex >= 0)
                    {
                        if (!int.TryParse(sFields[iUseBasicTableUnitsIndex], out iSaved))
                        {
                            sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFields[iUseBasicTableUnitsIndex]);
                            goto Label_ExitMethod;
                        }
                        xTagItem.UseBasicTableUnits = (iSaved == 0) ? false : true;
                    }
                    if (iParamUnitsIndex >= 0)
                    {
                        sSaved = sFields[iParamUnitsIndex];
                        xTagItem.ParamUnits = (sSaved == "\0") ? string.Empty : sSaved;
                    }

                    // OnBadInput and OnNoLastGoodValue are optional shorts parsed with
                    // short.Parse, so a bad value throws instead of giving a localized message.
                    if (iOnBadInputIndex >= 0)
                    {
                        xTagItem.OnBadInput = short.Parse(sFields[iOnBadInputIndex]);
                    }
                    if (iOnNoLastGoodValueIndex >= 0)
                    {
                        xTagItem.OnNoLastGoodValue = short.Parse(sFields[iOnNoLastGoodValueIndex]);
                    }
                    // The case input and output flags and IncludeForDCRun share one pattern: an
                    // optional column, TryParse with a localized message, and zero meaning false.
                    if (iInputBeforeCase1Index >= 0)
                    {
                        if (!int.TryParse(sFields[iInputBeforeCase1Index], out iSaved))
                        {
                            sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFields[iInputBeforeCase1Index]);
                            goto Label_ExitMethod;
                        }
                        xTagItem.InputBeforeCase1 = (iSaved == 0) ? false : true;
                    }
                    if (iInputBeforeCase2Index >= 0)
                    {
                        if (!int.TryParse(sFields[iInputBeforeCase2Index], out iSaved))
                        {
                            sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFields[iInputBeforeCase2Index]);
                            goto Label_ExitMethod;
                        }
                        xTagItem.InputBeforeCase2 = (iSaved == 0) ? false : true;
                    }
                    if (iOutputAfterCase1Index >= 0)
                    {
                        if (!int.TryParse(sFields[iOutputAfterCase1Index], out iSaved))
                        {
                            sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFields[iOutputAfterCase1Index]);
                            goto Label_ExitMethod;
                        }
                        xTagItem.OutputAfterCase1 = (iSaved == 0) ? false : true;
                    }
                    if (iOutputAfterCase2Index >= 0)
                    {
                        if (!int.TryParse(sFields[iOutputAfterCase2Index], out iSaved))
                        {
                            sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFields[iOutputAfterCase2Index]);
                            goto Label_ExitMethod;
                        }
                        xTagItem.OutputAfterCase2 = (iSaved == 0) ? false : true;
                    }
                    if (iOutputAfterFullCaseIndex >= 0)
                    {
                        if (!int.TryParse(sFields[iOutputAfterFullCaseIndex], out iSaved))
                        {
                            sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFields[iOutputAfterFullCaseIndex]);
                            goto Label_ExitMethod;
                        }
                        xTagItem.OutputAfterFullCase = (iSaved == 0) ? false : true;
                    }
                    if (iIncludeForDCRunIndex >= 0)
                    {
                        if (!int.TryParse(sFields[iIncludeForDCRunIndex], out iSaved))
                        {
                            sResult = string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, sFields[iIncludeForDCRunIndex]);
                            goto Label_ExitMethod;
                        }
                        xTagItem.IncludeForDCRun = (iSaved == 0) ? false : true;
                    }
                }

                // With every tag name registered, each section's stored switch, solution and ramp
                // tag names become TIDs. An empty name leaves that value as it was, and an unknown
                // one throws KeyNotFoundException and fails the load. PreProcessSectionContent
                // must have run before this method to store the names.
                foreach (System.Collections.Generic.KeyValuePair<string, Sections> aKeyValue in m_dicIDSections)
                {
                    if (aKeyValue.Value.SwitchTagTagName != "")
                    {
                        aKeyValue.Value.SwitchTag.TheValue = m_dicTagNameUTIDInt[aKeyValue.Value.SwitchTagTagName.ToUpper()];
                    }
                    if (aKeyValue.Value.SolutionSSDTagName != "")
                    {
                        aKeyValue.Value.SolutionSSD.TheValue = m_dicTagNameUTIDInt[aKeyValue.Value.SolutionSSDTagName.ToUpper()];
                    }
                    if (aKeyValue.Value.RampSSDTagName != "")
                    {
                        aKeyValue.Value.RampSSD.TheValue = m_dicTagNameUTIDInt[aKeyValue.Value.RampSSDTagName.ToUpper()];
                    }
                }
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString(); //add routine name
            }
            return sResult;
        }

        /// <summary>
        /// Reads the sections table. Each section is registered under an ID equal to its line
        /// index, both by ID string and by upper-cased name. Tag references are stored only as
        /// names, because tags are not loaded yet; ProcessTagContent resolves them afterwards.
        /// Blank content is an error, and a single line returns success with no sections.
        /// </summary>
        private string PreProcessSectionContent(string sVersion, string sDelimiter, string sCultureOfDataSource, string sSectionsContent)
        {
            string sResult = "";
            try
            {
                CultureInfo enCulture = AOLConstants.Culture_enUS;

                string[] sFields, sLines;
                string sItem;
                string sIDStr;
                Sections xTagItem;

                string sSaved = sSectionsContent.Trim();
                if (string.IsNullOrWhiteSpace(sSaved))
                {
                    sResult = AOLLocalization.Properties.Resources.TagContentIsBlank;
                    goto Label_ExitMethod;
                }
                sLines = sSaved.Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.RemoveEmptyEntries);
                if (sLines.Length == 1)
                {
                    goto Label_ExitMethod;
                }
                char[] zSeperators = sDelimiter.ToCharArray();
                if (zSeperators.Length != 1)
                {
                    sResult = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Label_ExitMethod;
                }

                // Name, Description, SwitchTag, SolutionSSD and SSMaxBadTags are read without a
                // column check, so a header that lacks one of them fails on the first data row.
                // RampSSD is the only optional column.
                int iNameIndex = -1,
                    iDescriptionIndex = -1,
                    iSwitchTagIndex = -1,
                    iRampSSDIndex = -1,
                    iSolutionSSDIndex = -1,
                    iSSMaxBadTagsIndex = -1;
                // The header is unquoted field by field, and the first column with each name wins.
                sFields = sLines[1].Split(zSeperators);
                Dictionary<int, int> dicImportExportFieldIDs = new Dictionary<int, int>();
                for (int i = 0; i < sFields.Length; i++)
                {
                    sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[i]);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }

                    if (iNameIndex < 0 && sFields[i].Equals("Name", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iNameIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iDescriptionIndex < 0 && sFields[i].Equals("Description", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iDescriptionIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iSwitchTagIndex < 0 && sFields[i].Equals("SwitchTag", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSwitchTagIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iRampSSDIndex < 0 && sFields[i].Equals("RampSSD", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iRampSSDIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iSolutionSSDIndex < 0 && sFields[i].Equals("SolutionSSD", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSolutionSSDIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iSSMaxBadTagsIndex < 0 && sFields[i].Equals("SSMaxBadTags", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSSMaxBadTagsIndex = i;
                    }
                }

                // The row index becomes the section ID: the first data row gets ID 2, which is the
                // key "2" in m_dicIDSections and the value 2 in m_dicSectionNameUIDInt.
                for (int i = 2; i < sLines.Length; i++)
                {
                    sResult = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[i], zSeperators[0], AOLConstants.SemicolonReplacement, out sItem);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }
                    sFields = sItem.Split(zSeperators);
                    for (int j = 0; j < sFields.Length; j++)
                    {
                        if (dicImportExportFieldIDs.ContainsKey(j))
                        {
                            sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[j]);
                            if (sResult != "")
                            {
                                goto Label_ExitMethod;
                            }
                        }
                    }
                    sLines[i] = string.Join(sDelimiter, sFields);

                    xTagItem = new Sections();
                    // The section keeps its name as written, while the lookup key added below is
                    // the upper-cased form.
                    xTagItem.Name.TheValue = sFields[iNameIndex];
                    xTagItem.ID = i;
                    sIDStr = i.ToString();
                    m_dicIDSections.Add(sIDStr, xTagItem);
                    // Two sections whose names differ only in case collide here; the Add throws
                    // and the load ends.
                    m_dicSectionNameUIDInt.Add(sFields[iNameIndex].ToUpper(), i);

                    sSaved = sFields[iDescriptionIndex];
                    xTagItem.Description.TheValue = (sSaved == "\0") ? string.Empty : sSaved;

                    // Empty tag references are skipped, which leaves those section properties
                    // unset. Non-empty ones are trimmed so that padded names still match when
                    // ProcessTagContent upper-cases them.
                    if (sFields[iSwitchTagIndex] != "")
                    {
                        xTagItem.SwitchTagTagName = sFields[iSwitchTagIndex].Trim();
                    }
                    if (sFields[iSolutionSSDIndex] != "")
                    {
                        xTagItem.SolutionSSDTagName = sFields[iSolutionSSDIndex].Trim();
                    }
                    if (iRampSSDIndex >= 0 && sFields[iRampSSDIndex] != "")
                    {
                        xTagItem.RampSSDTagName = sFields[iRampSSDIndex].Trim();
                    }
                    // SSMaxBadTags is parsed with int.Parse in the current culture and has no
                    // column check. A missing column or a non-integer value throws and is
                    // reported.
                    xTagItem.SSMaxBadTags.TheValue = int.Parse(sFields[iSSMaxBadTagsIndex]);
                }
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Reads one setup record: column names on line index 1 and values on line index 2, matched
        /// by position. Recognized columns are copied into a new Setup object, which replaces
        /// m_Setup only after the whole record has been read. Unrecognized columns are ignored, and
        /// lines after index 2 are not read.
        /// </summary>
        private string ProcessSetupContent(string sVersion, string sDelimiter, string sCultureOfDataSource, string sSetupContent)
        {
            string sResult = "";
            string[] sFields, sLines, sValues;
            string sItem;
            char[] zSeperators;
            Setup xSetup = new Setup();
            string sValue = "";
            try
            {
                CultureInfo enCulture = AOLConstants.Culture_enUS;

                // Blank or short setup content is not an error. The method returns success, and
                // m_Setup keeps its previous value.
                if (string.IsNullOrWhiteSpace(sSetupContent))
                {
                    goto Label_ExitMethod;
                }
                sLines = sSetupContent.Trim().Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.RemoveEmptyEntries);
                if (sLines.Length < 3)
                {
                    goto Label_ExitMethod;
                }
                zSeperators = sDelimiter.ToCharArray();
                if (zSeperators.Length != 1)
                {
                    sResult = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Label_ExitMethod;
                }
                // Only the value line is escaped; header names are split as they are.
                sResult = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[2], zSeperators[0], AOLConstants.SemicolonReplacement, out sItem);
                if (sResult != "")
                {
                    goto Label_ExitMethod;
                }
                sFields = sLines[1].Split(zSeperators);
                // Values are taken by header position. A value line with fewer fields than the
                // header throws IndexOutOfRangeException when a recognized column lies past its
                // end, and extra values are ignored.
                sValues = sItem.Split(zSeperators);
                short iTemp;
                int iTemp1;
                for (int i = 0; i < sFields.Length; i++)
                {
                    sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[i]);
                    if (sResult != "") { goto Label_ExitMethod; }
                    // Matching ignores case and has no first-wins guard. If a column name repeats,
                    // the same property is set again, and the later value is kept.
                    if (sFields[i].Equals("SSMaxBadValues", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        // Counts that fit in a short are stored as numbers. Anything else, such as
                        // "40000" or "abc", is stored as the text itself, so TheValue receives
                        // either form here.
                        if (short.TryParse(sValue, out iTemp))
                        {
                            xSetup.SSMaxBadValues.TheValue = (iTemp);
                        }
                        else
                        {
                            xSetup.SSMaxBadValues.TheValue = (sValue);
                        }
                    }
                    else if (sFields[i].Equals("SSMaxBadTags", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        if (short.TryParse(sValue, out iTemp))
                        {
                            xSetup.SSMaxBadTags.TheValue = (iTemp);
                        }
                        else
                        {
                            xSetup.SSMaxBadTags.TheValue = (sValue);
                        }
                    }
                    else if (sFields[i].Equals("SSDevStatFlag", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        if (short.TryParse(sValue, out iTemp))
                        {
                            xSetup.SSDevStatFlag.TheValue = (iTemp);
                        }
                        else
                        {
                            xSetup.SSDevStatFlag.TheValue = (sValue);
                        }
                    }
                    else if (sFields[i].Equals("SSFlatLineCount", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        if (short.TryParse(sValue, out iTemp))
                        {
                            xSetup.SSFlatLineCount.TheValue = (iTemp);
                        }
                        else
                        {
                            xSetup.SSFlatLineCount.TheValue = (sValue);
                        }
                    }
                    else if (sFields[i].Equals("NormalizationThreshold", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        if (short.TryParse(sValue, out iTemp))
                        {
                            xSetup.NormalizationThreshold.TheValue = (iTemp);
                        }
                        else
                        {
                            xSetup.NormalizationThreshold.TheValue = (sValue);
                        }
                    }
                    else if (sFields[i].Equals("AbsoluteTolerance", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        // The tolerances and the OD and SS settings below are stored as unparsed
                        // text.
                        xSetup.AbsoluteTolerance.TheValue = (sValue);
                    }
                    else if (sFields[i].Equals("RelativeTolerance", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        xSetup.RelativeTolerance.TheValue = (sValue);
                    }
                    else if (sFields[i].Equals("ODActive", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        // Only the exact integer 1 turns the option on. "1" gives true; "0", "2"
                        // or text that does not parse, which leaves iTemp1 at 0, give false.
                        // SSActive and ParallelActive follow the same rule.
                        int.TryParse(sValue, out iTemp1);
                        xSetup.ODActive.TheValue = ((iTemp1 == 1) ? true : false);
                    }
                    else if (sFields[i].Equals("EpsilonOD", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        xSetup.EpsilonOD.TheValue = (sValue);
                    }
                    else if (sFields[i].Equals("NPointsInDiskOD", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        xSetup.NPointsInDiskOD.TheValue = (sValue);
                    }
                    else if (sFields[i].Equals("DataToIncludeOD", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        xSetup.DataToIncludeOD.TheValue = (sValue);
                    }
                    else if (sFields[i].Equals("ODMethod", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        xSetup.ODMethod.TheValue = (sValue);
                    }
                    else if (sFields[i].Equals("SSActive", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        int.TryParse(sValue, out iTemp1);
                        xSetup.SSActive.TheValue = ((iTemp1 == 1) ? true : false);
                    }
                    else if (sFields[i].Equals("EpsilonSS", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        xSetup.EpsilonSS.TheValue = (sValue);
                    }
                    else if (sFields[i].Equals("NPointsInDiskSS", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        xSetup.NPointsInDiskSS.TheValue = (sValue);
                    }
                    else if (sFields[i].Equals("MaxNPoints", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        xSetup.MaxNPoints.TheValue = (sValue);
                    }
                    else if (sFields[i].Equals("DataToIncludeSS", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        xSetup.DataToIncludeSS.TheValue = (sValue);
                    }
                    else if (sFields[i].Equals("SSMethod", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        xSetup.SSMethod.TheValue = (sValue);
                    }
                    else if (sFields[i].Equals("ParallelActive", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        sValue = sValues[i];
                        sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sValue);
                        if (sResult != "") { goto Label_ExitMethod; }
                        int.TryParse(sValue, out iTemp1);
                        xSetup.ParallelActive.TheValue = ((iTemp1 == 1) ? true : false);
                    }
                }
                // Setup is published only at the end, so a failure on any column leaves the
                // previous m_Setup in place.
                m_Setup = xSetup;
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString(); //add routine name
            }
            return sResult;
        }

        /// <summary>
        /// Reads the bad-data slices into m_dicIDBadDataSlices, keyed by upper-cased name. Every
        /// column is optional, and all values are stored as text; times are not parsed here. Blank
        /// content, or content with fewer than three lines, returns success without touching the
        /// table.
        /// </summary>
        private string ProcessBadDataSliceContent(string sVersion, string sDelimiter, string sCultureOfDataSource, string sBadDataSliceContent)
        {
            string sResult = "";
            string[] sFields, sLines;
            string sItem;
            char[] zSeperators;
            BadDataSlice xTagItem;
            int iNameIndex = -1;
            int iDescriptionIndex = -1;
            int iStartTimeIndex = -1;
            int iEndTimeIndex = -1;
            int iDataOptionIndex = -1;
            int iMiscellaneousIndex = -1;
            string sKey = "";
            string sValue = "";
            try
            {
                CultureInfo enCulture = AOLConstants.Culture_enUS;

                if (string.IsNullOrWhiteSpace(sBadDataSliceContent))
                {
                    goto Label_ExitMethod;
                }
                sLines = sBadDataSliceContent.Trim().Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.RemoveEmptyEntries);
                if (sLines.Length < 3)
                {
                    goto Label_ExitMethod;
                }
                zSeperators = sDelimiter.ToCharArray();
                if (zSeperators.Length != 1)
                {
                    sResult = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Label_ExitMethod;
                }
                sFields = sLines[1].Split(zSeperators);
                Dictionary<int, int> dicImportExportFieldIDs = new Dictionary<int, int>();
                for (int i = 0; i < sFields.Length; i++)
                {
                    sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[i]);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }

                    if (iNameIndex < 0 && sFields[i].Equals("Name", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iNameIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iDescriptionIndex < 0 && sFields[i].Equals("Description", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iDescriptionIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iStartTimeIndex < 0 && sFields[i].Equals("StartTime", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iStartTimeIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iEndTimeIndex < 0 && sFields[i].Equals("EndTime", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iEndTimeIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iDataOptionIndex < 0 && sFields[i].Equals("DataOption", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iDataOptionIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iMiscellaneousIndex < 0 && sFields[i].Equals("Miscellaneous", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMiscellaneousIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                }

                // The table is emptied only after the header has been read, so a failure before
                // this point keeps the previous slices.
                m_dicIDBadDataSlices.Clear();

                for (int i = 2; i < sLines.Length; i++)
                {
                    sResult = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[i], zSeperators[0], AOLConstants.SemicolonReplacement, out sItem);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }
                    sFields = sItem.Split(zSeperators);
                    for (int j = 0; j < sFields.Length; j++)
                    {
                        if (dicImportExportFieldIDs.ContainsKey(j))
                        {
                            sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[j]);
                            if (sResult != "")
                            {
                                goto Label_ExitMethod;
                            }
                        }
                    }

                    xTagItem = new BadDataSlice();
                    // Without a Name column, each slice is built but never stored, so such content
                    // loads no slices. With a Name column, a repeated name, ignoring case, makes
                    // Add throw and ends the load.
                    if (iNameIndex > -1)
                    {
                        xTagItem.Name.TheValue = sFields[iNameIndex];
                        sKey = sFields[iNameIndex].ToUpper();
                        m_dicIDBadDataSlices.Add(sKey, xTagItem);
                    }
                    if (iDescriptionIndex > -1)
                    {
                        sValue = sFields[iDescriptionIndex];
                        // NUL characters are removed from anywhere in the description, not only
                        // when the field is NUL alone as in the tag loader. A NUL-only description
                        // becomes empty.
                        sValue = string.IsNullOrEmpty(sValue) ? string.Empty : sValue.Replace("\0", "");
                        xTagItem.Description.TheValue = sValue;
                    }
                    if (iStartTimeIndex > -1)
                    {
                        // Start and end times are kept as the column text, with no culture or
                        // format applied here.
                        xTagItem.StartTime.TheValue = sFields[iStartTimeIndex];
                    }
                    if (iEndTimeIndex > -1)
                    {
                        xTagItem.EndTime.TheValue = sFields[iEndTimeIndex];
                    }
                    if (iDataOptionIndex > -1)
                    {
                        xTagItem.DataOption.TheValue = sFields[iDataOptionIndex];
                    }
                    if (iMiscellaneousIndex > -1)
                    {
                        xTagItem.Miscellaneous.TheValue = sFields[iMiscellaneousIndex];
                    }
                }
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Reads the links between tags and bad-data slices into three parallel collections,
        /// indexed by a row counter that starts at 0. The Active, TID and SliceID columns are read
        /// without a column check, so they must exist once there is a data row. Blank content, or
        /// content with fewer than three lines, returns success and leaves the collections as they
        /// were.
        /// </summary>
        private string ProcessBadDataSliceTagContent(string sVersion, string sDelimiter, string sCultureOfDataSource, string sBadDataSliceTagContent)
        {
            string sResult = "";
            string[] sFields, sLines;
            string sItem;
            char[] zSeperators;
            Dictionary<int, int> dicImportExportFieldIDs;
            int iTIDIndex = -1;
            int iActiveIndex = -1;
            int iSliceIDIndex = -1;
            int iMiscellaneousIndex = -1;

            string sTID = "";
            string sSliceID = "";
            bool bActive;
            int iCounter = 0;

            try
            {
                CultureInfo enCulture = AOLConstants.Culture_enUS;

                if (string.IsNullOrWhiteSpace(sBadDataSliceTagContent))
                {
                    goto Label_ExitMethod;
                }
                sLines = sBadDataSliceTagContent.Trim().Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.RemoveEmptyEntries);
                if (sLines.Length < 3)
                {
                    goto Label_ExitMethod;
                }
                zSeperators = sDelimiter.ToCharArray();
                if (zSeperators.Length != 1)
                {
                    sResult = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Label_ExitMethod;
                }
                sFields = sLines[1].Split(zSeperators);
                dicImportExportFieldIDs = new Dictionary<int, int>();
                for (int i = 0; i < sFields.Length; i++)
                {
                    sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[i]);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }

                    if (iTIDIndex < 0 && sFields[i].Equals("TID", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTIDIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iActiveIndex < 0 && sFields[i].Equals("Active", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iActiveIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iSliceIDIndex < 0 && sFields[i].Equals("SliceID", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSliceIDIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iMiscellaneousIndex < 0 && sFields[i].Equals("Miscellaneous", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMiscellaneousIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                }

                // All three collections are cleared together, so their positions stay aligned with
                // the counter.
                m_dicBadDataSliceTagsActive.Clear();
                m_lstTIDOfInBadDataSliceTags.Clear();
                m_lstSliceIDOfBadDataSlice.Clear();

                for (int i = 2; i < sLines.Length; i++)
                {
                    sResult = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[i], zSeperators[0], AOLConstants.SemicolonReplacement, out sItem);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }
                    sFields = sItem.Split(zSeperators);
                    for (int j = 0; j < sFields.Length; j++)
                    {
                        if (dicImportExportFieldIDs.ContainsKey(j))
                        {
                            sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[j]);
                            if (sResult != "")
                            {
                                goto Label_ExitMethod;
                            }
                        }
                    }

                    // Only the value 1 marks a link active: "1" gives true, and "0" or "2" give
                    // false. Text that is not a 16-bit integer throws FormatException or
                    // OverflowException (for example "40000"), and the load fails.
                    bActive = ((System.Convert.ToInt16(sFields[iActiveIndex]) == 1) ? true : false);
                    sTID = sFields[iTIDIndex];
                    sSliceID = sFields[iSliceIDIndex];

                    // The counter key and the list positions advance together, so data row n,
                    // counting from 0, sits at key n and at index n in all three collections.
                    m_dicBadDataSliceTagsActive.Add(iCounter++, bActive);
                    m_lstTIDOfInBadDataSliceTags.Add(sTID);
                    m_lstSliceIDOfBadDataSlice.Add(sSliceID);
                }
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Reads patterns into m_dicIDPatterns, keyed by upper-cased name, and stores every value
        /// as text. A Pattern read without a Name column is built but not stored. Blank content, or
        /// content with fewer than three lines, returns success and leaves the table as it was.
        /// </summary>
        private string ProcessPatternContent(string sVersion, string sDelimiter, string sCultureOfDataSource, string sPatternContent)
        {
            string sResult = "";
            string[] sFields, sLines;
            string sItem;
            char[] zSeperators;
            Dictionary<int, int> dicImportExportFieldIDs;
            int iNameIndex = -1;
            int iDescriptionIndex = -1;
            int iStartTimeIndex = -1;
            int iEndTimeIndex = -1;
            int iMiscellaneousIndex = -1;
            string sKey = "";
            string sValue = "";
            Pattern xPattern = null;

            try
            {
                CultureInfo enCulture = AOLConstants.Culture_enUS;

                if (string.IsNullOrWhiteSpace(sPatternContent))
                {
                    goto Label_ExitMethod;
                }
                sLines = sPatternContent.Trim().Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.RemoveEmptyEntries);
                if (sLines.Length < 3)
                {
                    goto Label_ExitMethod;
                }
                zSeperators = sDelimiter.ToCharArray();
                if (zSeperators.Length != 1)
                {
                    sResult = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Label_ExitMethod;
                }
                sFields = sLines[1].Split(zSeperators);
                dicImportExportFieldIDs = new Dictionary<int, int>();
                for (int i = 0; i < sFields.Length; i++)
                {
                    sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[i]);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }

                    // This header loop has no first-wins guard. If a column name repeats, the last
                    // occurrence sets the index, while every matching position is still unquoted
                    // on each row.
                    if (sFields[i].Equals("Name", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iNameIndex = i; dicImportExportFieldIDs.Add(iNameIndex, i);
                    }
                    else if (sFields[i].Equals("Description", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iDescriptionIndex = i; dicImportExportFieldIDs.Add(iDescriptionIndex, i);
                    }
                    else if (sFields[i].Equals("StartTime", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iStartTimeIndex = i; dicImportExportFieldIDs.Add(iStartTimeIndex, i);
                    }
                    else if (sFields[i].Equals("EndTime", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iEndTimeIndex = i; dicImportExportFieldIDs.Add(iEndTimeIndex, i);
                    }
                    else if (sFields[i].Equals("Miscellaneous", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMiscellaneousIndex = i; dicImportExportFieldIDs.Add(iMiscellaneousIndex, i);
                    }
                }

                // The table is emptied only once the header has been read, so a header failure
                // keeps the earlier patterns.
                m_dicIDPatterns.Clear();

                for (int i = 2; i < sLines.Length; i++)
                {
                    sResult = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[i], zSeperators[0], AOLConstants.SemicolonReplacement, out sItem);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }
                    sFields = sItem.Split(zSeperators);
                    for (int j = 0; j < sFields.Length; j++)
                    {
                        if (dicImportExportFieldIDs.ContainsKey(j))
                        {
                            sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[j]);
                            if (sResult != "")
                            {
                                goto Label_ExitMethod;
                            }
                        }
                    }
                    xPattern = new Pattern();

                    if (iNameIndex > -1)
                    {
                        xPattern.Name.TheValue = sFields[iNameIndex];
                        sKey = sFields[iNameIndex].ToUpper();
                        // A pattern name that repeats, ignoring case, makes Add throw and ends the
                        // load.
                        m_dicIDPatterns.Add(sKey, xPattern);
                    }
                    if (iDescriptionIndex > -1)
                    {
                        sValue = sFields[iDescriptionIndex];
                        // The description follows the same rule as for slices: NUL characters are
                        // removed and empty stays empty.
                        sValue = string.IsNullOrEmpty(sValue) ? string.Empty : sValue.Replace("\0", "");
                        xPattern.Description.TheValue = sValue;
                    }
                    if (iStartTimeIndex > -1)
                    {
                        xPattern.StartTime.TheValue = sFields[iStartTimeIndex];
                    }
                    if (iEndTimeIndex > -1)
                    {
                        xPattern.EndTime.TheValue = sFields[iEndTimeIndex];
                    }
                    if (iMiscellaneousIndex > -1)
                    {
                        xPattern.Miscellaneous.TheValue = sFields[iMiscellaneousIndex];
                    }
                }
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Reads per-tag pattern settings into m_dicIDPatternTags, with each row's TID and
        /// PatternID texts in two side dictionaries; all three share a counter key that starts at
        /// 0. Every one of the sixteen recognized columns is read without a column check, so each
        /// must be present once there is a data row. Values are stored as text, not parsed.
        /// </summary>
        private string ProcessPatternTagContent(string sVersion, string sDelimiter, string sCultureOfDataSource, string sPatternTagContent)
        {
            string sResult = "";
            string[] sFields, sLines;
            string sItem;
            char[] zSeperators;
            Dictionary<int, int> dicImportExportFieldIDs;
            int iTIDIndex = -1;
            int iPatternIDIndex = -1;
            int iLinearizationToleranceIndex = -1;
            int iSinglePointToleranceIndex = -1;
            int iPatternPaddingFlexibilityIndex = -1;
            int iMaximumTimeRangeIndex = -1;
            int iMinHorizontalScaleSimilarityIndex = -1;
            int iMinVerticalScaleSimilarityIndex = -1;
            int iMinQualitativeSimilarityIndex = -1;
            int iMinQuantitativeSimilarityIndex = -1;
            int iMinOverallIndex = -1;
            int iWeightHorizontalScaleIndex = -1;
            int iWeightVerticalScaleIndex = -1;
            int iWeightShapeQualitativeIndex = -1;
            int iWeightShapeQuantitativeIndex = -1;
            int iMiscellaneousIndex = -1;

            string sTagName = "";
            string sPatternName = "";
            int iCounter = 0;
            PatternTag xPatternTag = null;

            try
            {
                CultureInfo enCulture = AOLConstants.Culture_enUS;

                if (string.IsNullOrWhiteSpace(sPatternTagContent))
                {
                    goto Label_ExitMethod;
                }
                sLines = sPatternTagContent.Trim().Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.RemoveEmptyEntries);
                if (sLines.Length < 3)
                {
                    goto Label_ExitMethod;
                }
                zSeperators = sDelimiter.ToCharArray();
                if (zSeperators.Length != 1)
                {
                    sResult = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Label_ExitMethod;
                }
                sFields = sLines[1].Split(zSeperators);
                dicImportExportFieldIDs = new Dictionary<int, int>();
                for (int i = 0; i < sFields.Length; i++)
                {
                    sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[i]);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }

                    if (iTIDIndex < 0 && sFields[i].Equals("TID", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTIDIndex = i; dicImportExportFieldIDs.Add(iTIDIndex, i);
                    }
                    else if (iPatternIDIndex < 0 && sFields[i].Equals("PatternID", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iPatternIDIndex = i; dicImportExportFieldIDs.Add(iPatternIDIndex, i);
                    }
                    else if (iLinearizationToleranceIndex < 0 && sFields[i].Equals("LinearizationTolerance", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iLinearizationToleranceIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iSinglePointToleranceIndex < 0 && sFields[i].Equals("SinglePointTolerance", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSinglePointToleranceIndex = i; dicImportExportFieldIDs.Add(iSinglePointToleranceIndex, i);
                    }
                    else if (iPatternPaddingFlexibilityIndex < 0 && sFields[i].Equals("PatternPaddingFlexibility", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iPatternPaddingFlexibilityIndex = i; dicImportExportFieldIDs.Add(iPatternPaddingFlexibilityIndex, i);
                    }
                    else if (iMaximumTimeRangeIndex < 0 && sFields[i].Equals("MaximumTimeRange", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMaximumTimeRangeIndex = i; dicImportExportFieldIDs.Add(iMaximumTimeRangeIndex, i);
                    }
                    else if (iMinHorizontalScaleSimilarityIndex < 0 && sFields[i].Equals("MinHorizontalScaleSimilarity", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMinHorizontalScaleSimilarityIndex = i; dicImportExportFieldIDs.Add(iMinHorizontalScaleSimilarityIndex, i);
                    }
                    else if (iMinVerticalScaleSimilarityIndex < 0 && sFields[i].Equals("MinVerticalScaleSimilarity", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMinVerticalScaleSimilarityIndex = i; dicImportExportFieldIDs.Add(iMinVerticalScaleSimilarityIndex, i);
                    }
                    else if (iMinQualitativeSimilarityIndex < 0 && sFields[i].Equals("MinQualitativeSimilarity", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMinQualitativeSimilarityIndex = i; dicImportExportFieldIDs.Add(iMinQualitativeSimilarityIndex, i);
                    }
                    else if (iMinQuantitativeSimilarityIndex < 0 && sFields[i].Equals("MinQuantitativeSimilarity", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMinQuantitativeSimilarityIndex = i; dicImportExportFieldIDs.Add(iMinQuantitativeSimilarityIndex, i);
                    }
                    else if (iMinOverallIndex < 0 && sFields[i].Equals("MinOverall", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMinOverallIndex = i; dicImportExportFieldIDs.Add(iMinOverallIndex, i);
                    }
                    else if (iWeightHorizontalScaleIndex < 0 && sFields[i].Equals("WeightHorizontalScale", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iWeightHorizontalScaleIndex = i; dicImportExportFieldIDs.Add(iWeightHorizontalScaleIndex, i);
                    }
                    else if (iWeightVerticalScaleIndex < 0 && sFields[i].Equals("WeightVerticalScale", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iWeightVerticalScaleIndex = i; dicImportExportFieldIDs.Add(iWeightVerticalScaleIndex, i);
                    }
                    else if (iWeightShapeQualitativeIndex < 0 && sFields[i].Equals("WeightShapeQualitative", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iWeightShapeQualitativeIndex = i; dicImportExportFieldIDs.Add(iWeightShapeQualitativeIndex, i);
                    }
                    else if (iWeightShapeQuantitativeIndex < 0 && sFields[i].Equals("WeightShapeQuantitative", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iWeightShapeQuantitativeIndex = i; dicImportExportFieldIDs.Add(iWeightShapeQuantitativeIndex, i);
                    }
                    else if (iMiscellaneousIndex < 0 && sFields[i].Equals("Miscellaneous", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMiscellaneousIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                }

                m_dicIDPatternTags.Clear();
                m_dicTagNameInPatternTags.Clear();
                m_dicTagNameInPatternTags.Clear();

                for (int i = 2; i < sLines.Length; i++)
                {
                    sResult = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[i], zSeperators[0], AOLConstants.SemicolonReplacement, out sItem);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }
                    sFields = sItem.Split(zSeperators);
                    for (int j = 0; j < sFields.Length; j++)
                    {
                        if (dicImportExportFieldIDs.ContainsKey(j))
                        {
                            sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[j]);
                            if (sResult != "")
                            {
                                goto Label_ExitMethod;
                            }
                        }
                    }
                    xPatternTag = new PatternTag();

                    // The TID column's text is kept as the tag reference without being looked up,
                    // and PatternID is kept as text as well.
                    sTagName = sFields[iTIDIndex];
                    sPatternName = sFields[iPatternIDIndex];
                    xPatternTag.LinearizationTolerance.TheValue = sFields[iLinearizationToleranceIndex];
                    xPatternTag.SinglePointTolerance.TheValue = sFields[iSinglePointToleranceIndex];
                    xPatternTag.PatternPaddingFlexibility.TheValue = sFields[iPatternPaddingFlexibilityIndex];
                    xPatternTag.MaximumTimeRange.TheValue = sFields[iMaximumTimeRangeIndex];
                    xPatternTag.MinHorizontalScaleSimilarity.TheValue = sFields[iMinHorizontalScaleSimilarityIndex];
                    xPatternTag.MinVerticalScaleSimilarity.TheValue = sFields[iMinVerticalScaleSimilarityIndex];
                    xPatternTag.MinQualitativeSimilarity.TheValue = sFields[iMinQualitativeSimilarityIndex];
                    xPatternTag.MinQuantitativeSimilarity.TheValue = sFields[iMinQuantitativeSimilarityIndex];
                    xPatternTag.MinOverall.TheValue = sFields[iMinOverallIndex];
                    xPatternTag.WeightHorizontalScale.TheValue = sFields[iWeightHorizontalScaleIndex];
                    xPatternTag.WeightVerticalScale.TheValue = sFields[iWeightVerticalScaleIndex];
                    xPatternTag.WeightShapeQualitative.TheValue = sFields[iWeightShapeQualitativeIndex];
                    xPatternTag.WeightShapeQuantitative.TheValue = sFields[iWeightShapeQuantitativeIndex];
                    xPatternTag.Miscellaneous.TheValue = sFields[iMiscellaneousIndex];

                    // The PatternTag and its two texts go in under the same counter value, so key
                    // 0 of all three dictionaries describes the first data row.
                    m_dicIDPatternTags.Add(iCounter, xPatternTag);
                    m_dicTagNameInPatternTags.Add(iCounter, sTagName);
                    m_dicPatternNameInPatternTags.Add(iCounter, sPatternName);
                    iCounter++;
                }
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Reads recorded pattern matches into m_dicIDPatternMatchs, with tag and pattern-name side
        /// tables that share the same row counter. Times stay text, the five similarity scores are
        /// parsed as floats, and Active is true for any non-zero value. The ten columns other than
        /// Miscellaneous are read on every row without a column check, so a missing one throws.
        /// </summary>
        private string ProcessPatternMatchContent(string sVersion, string sDelimiter, string sCultureOfDataSource, string sPatternMatchContent)
        {
            string sResult = "";
            string[] sFields, sLines;
            string sItem;
            char[] zSeperators;
            Dictionary<int, int> dicImportExportFieldIDs;
            int iTIDIndex = -1;
            int iActiveIndex = -1;
            int iPatternIDIndex = -1;
            int iStartTimeIndex = -1;
            int iEndTimeIndex = -1;
            int iHorizontalScaleSimilarityIndex = -1;
            int iVerticalScaleSimilarityIndex = -1;
            int iQualitativeShapeSimilarityIndex = -1;
            int iQuantitativeShapeSimilarityIndex = -1;
            int iOverallSimilarityIndex = -1;
            int iMiscellaneousIndex = -1;

            string sTagName = "";
            string sPatternName = "";
            int iCounter = 0;
            PatternMatch xPatternMatch = null;
            try
            {
                CultureInfo enCulture = AOLConstants.Culture_enUS;

                if (string.IsNullOrWhiteSpace(sPatternMatchContent))
                {
                    goto Label_ExitMethod;
                }
                sLines = sPatternMatchContent.Trim().Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.RemoveEmptyEntries);
                if (sLines.Length < 3)
                {
                    goto Label_ExitMethod;
                }
                zSeperators = sDelimiter.ToCharArray();
                if (zSeperators.Length != 1)
                {
                    sResult = string.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Label_ExitMethod;
                }
                sFields = sLines[1].Split(zSeperators);
                dicImportExportFieldIDs = new Dictionary<int, int>();
                for (int i = 0; i < sFields.Length; i++)
                {
                    sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[i]);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }

                    if (iTIDIndex < 0 && sFields[i].Equals("TID", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTIDIndex = i; dicImportExportFieldIDs.Add(iTIDIndex, i);
                    }
                    else if (iActiveIndex < 0 && sFields[i].Equals("Active", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iActiveIndex = i; dicImportExportFieldIDs.Add(iActiveIndex, i);
                    }
                    else if (iPatternIDIndex < 0 && sFields[i].Equals("PatternID", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iPatternIDIndex = i; dicImportExportFieldIDs.Add(iPatternIDIndex, i);
                    }
                    else if (iStartTimeIndex < 0 && sFields[i].Equals("StartTime", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iStartTimeIndex = i; dicImportExportFieldIDs.Add(iStartTimeIndex, i);
                    }
                    else if (iEndTimeIndex < 0 && sFields[i].Equals("EndTime", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iEndTimeIndex = i; dicImportExportFieldIDs.Add(iEndTimeIndex, i);
                    }
                    else if (iHorizontalScaleSimilarityIndex < 0 && sFields[i].Equals("HorizontalScaleSimilarity", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iHorizontalScaleSimilarityIndex = i; dicImportExportFieldIDs.Add(iHorizontalScaleSimilarityIndex, i);
                    }
                    else if (iVerticalScaleSimilarityIndex < 0 && sFields[i].Equals("VerticalScaleSimilarity", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iVerticalScaleSimilarityIndex = i; dicImportExportFieldIDs.Add(iVerticalScaleSimilarityIndex, i);
                    }
                    else if (iQualitativeShapeSimilarityIndex < 0 && sFields[i].Equals("QualitativeShapeSimilarity", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iQualitativeShapeSimilarityIndex = i; dicImportExportFieldIDs.Add(iQualitativeShapeSimilarityIndex, i);
                    }
                    else if (iQuantitativeShapeSimilarityIndex < 0 && sFields[i].Equals("QuantitativeShapeSimilarity", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iQuantitativeShapeSimilarityIndex = i; dicImportExportFieldIDs.Add(iQuantitativeShapeSimilarityIndex, i);
                    }
                    else if (iOverallSimilarityIndex < 0 && sFields[i].Equals("OverallSimilarity", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iOverallSimilarityIndex = i; dicImportExportFieldIDs.Add(iOverallSimilarityIndex, i);
                    }
                    else if (iMiscellaneousIndex < 0 && sFields[i].Equals("Miscellaneous", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iMiscellaneousIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                }

                m_dicIDPatternMatchs.Clear();
                m_dicTagNameInPatternMatchs.Clear();
                m_dicPatternNameInPatternMatchs.Clear();

                for (int i = 2; i < sLines.Length; i++)
                {
                    sResult = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[i], zSeperators[0], AOLConstants.SemicolonReplacement, out sItem);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }
                    sFields = sItem.Split(zSeperators);
                    for (int j = 0; j < sFields.Length; j++)
                    {
                        if (dicImportExportFieldIDs.ContainsKey(j))
                        {
                            sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[j]);
                            if (sResult != "")
                            {
                                goto Label_ExitMethod;
                            }
                        }
                    }
                    xPatternMatch = new PatternMatch();

                    sTagName = sFields[iTIDIndex];
                    sPatternName = sFields[iPatternIDIndex];
                    xPatternMatch.StartTime.TheValue = sFields[iStartTimeIndex];
                    xPatternMatch.EndTime.TheValue = sFields[iEndTimeIndex];
                    // Scores are read with the invariant culture, not en-US or the data source's
                    // culture. "0.85" gives 0.85, but a comma-decimal value such as "0,85" does
                    // not.
                    xPatternMatch.HorizontalScaleSimilarity = float.Parse(sFields[iHorizontalScaleSimilarityIndex], CultureInfo.InvariantCulture);
                    xPatternMatch.VerticalScaleSimilarity = float.Parse(sFields[iVerticalScaleSimilarityIndex], CultureInfo.InvariantCulture);
                    xPatternMatch.QualitativeShapeSimilarity = float.Parse(sFields[iQualitativeShapeSimilarityIndex], CultureInfo.InvariantCulture);
                    xPatternMatch.QuantitativeShapeSimilarity = float.Parse(sFields[iQuantitativeShapeSimilarityIndex], CultureInfo.InvariantCulture);
                    xPatternMatch.OverallSimilarity = float.Parse(sFields[iOverallSimilarityIndex], CultureInfo.InvariantCulture);
                    // Here any non-zero Active value counts as true, so "2" is active, whereas
                    // ProcessBadDataSliceTagContent accepts only 1.
                    xPatternMatch.Active.TheValue = ((System.Convert.ToInt16(sFields[iActiveIndex]) == 0) ? false : true);

                    m_dicIDPatternMatchs.Add(iCounter, xPatternMatch);
                    m_dicTagNameInPatternMatchs.Add(iCounter, sTagName);
                    m_dicPatternNameInPatternMatchs.Add(iCounter, sPatternName);
                    iCounter++;
                }
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Parses sVersion into m_Version using the invariant culture and NumberStyles.Any. Text
        /// that does not parse, such as "abc", leaves m_Version unchanged and returns the exception
        /// text with the routine name.
        /// </summary>
        private string ProcessHeaderContent(string sVersion, string sDelimiter, string sCultureOfDataSource)
        {
            string sResult = string.Empty;
            try
            {
                m_Version = float.Parse(sVersion, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        /// <summary>
        /// Maps a TID string such as "5" to the name of the tag registered under it. It is passed
        /// to TagGroup.ConvertFormula as a callback whose return value is the name itself, so a
        /// failure can only be signalled by throwing. A TID that is not in m_dicTIDTagInSsd throws
        /// an exception that carries the localized message and the routine name.
        /// </summary>
        public string GetTagNameFromTID(string sTID)
        {
            string sResult = "";
            string sName = "";
            try
            {
                if (!m_dicTIDTagInSsd.ContainsKey(sTID))
                {
                    sResult = string.Format(AOLLocalization.Properties.Resources.TagIDIsInvalid, sTID);
                    goto Label_ExitMethod;
                }
                sName = m_dicTIDTagInSsd[sTID].Name;
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(sResult);
            }
            return sName;
        }

        /// <summary>
        /// The reverse callback: it upper-cases the name and returns the TID string from
        /// m_dicTagNameUTID, so "fic101" and "FIC101" give the same TID. An unknown name raises
        /// KeyNotFoundException, which is wrapped with the routine name and thrown again as a plain
        /// Exception.
        /// </summary>
        private string GetTIDFromTagName(string sTagName)
        {
            string sResult = "";
            string sTID = "";
            try
            {
                sTID = m_dicTagNameUTID[sTagName.ToUpper()];
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new System.Exception(sResult);
            }
            return sTID;
        }

        /// <summary>
        /// Builds one TagCVTB per loaded tag in the shared AppContentBase tables, then fills in
        /// current values from a semicolon-separated values content. The shared tables are rebuilt
        /// from the tags before the content is checked, so even blank content leaves a fresh
        /// TagCVTB for every tag, with only SetParams applied.
        /// </summary>
        public string FileToCVTBDic(string sFilecontent)
        {
            string sResult = "";
            try
            {
                // Clearing first keeps AppContentBase.m_lstTagCVTBTID and m_dicTIDTagCVTB in step,
                // and prevents the Add below from throwing for TIDs left over from an earlier
                // call.
                AppContentBase.m_lstTagCVTBTID.Clear();
                AppContentBase.m_dicTIDTagCVTB.Clear();
                TagInSsd xDCSTagInSsdItem;
                TagCVTB xTagCVTB;
                string[] sFields, sLines;
                string sLine, sTagNameUpper, sTID;
                int iTagNameIndex, iRawValueIndex, iRawValueStringIndex, iQualityOfRawValueIndex, iConditionedValueIndex, iConditionedValueStringIndex,
                    iQualityIndex, iAverageValueIndex, iAverageQualityIndex, iDeviationIndex, iSsdIndicatorIndex, iSsdQualityIndex;
                // Tags are visited in content order through m_lstTIDOfTagInSsd, and each TagCVTB
                // takes its settings from the matching TagInSsd.
                foreach (string aTID in m_lstTIDOfTagInSsd)
                {
                    xDCSTagInSsdItem = m_dicTIDTagInSsd[aTID];
                    xTagCVTB = new TagCVTB();
                    AppContentBase.m_dicTIDTagCVTB.Add(aTID, xTagCVTB); AppContentBase.m_lstTagCVTBTID.Add(aTID);
                    xTagCVTB.SetParams(xDCSTagInSsdItem);
                }

                string sSaved;
                sSaved = sFilecontent.Trim();
                if (string.IsNullOrWhiteSpace(sSaved))
                {
                    sResult = AOLLocalization.Properties.Resources.TagContentIsBlank;
                    goto Label_ExitMethod;
                }
                // Unlike the table loaders, blank lines are kept here (StringSplitOptions.None),
                // so line positions are literal: the header is at index 2 and data start at index
                // 3. A blank line among the data yields an empty tag name, which is not in the tag
                // table, and the load ends with an error.
                sLines = sSaved.Split(AOLConstants.StringArrayNewLine, System.StringSplitOptions.None);
                if (sLines.Length == 1)
                {
                    sResult = AOLLocalization.Properties.Resources.ThereIsNoTag;
                    goto Label_ExitMethod;
                }
                iTagNameIndex = -1;
                iRawValueIndex = -1;
                iRawValueStringIndex = -1;
                iQualityOfRawValueIndex = -1;
                iConditionedValueIndex = -1;
                iConditionedValueStringIndex = -1;
                iQualityIndex = -1;
                iAverageValueIndex = -1;
                iAverageQualityIndex = -1;
                iDeviationIndex = -1;
                iSsdIndicatorIndex = -1;
                iSsdQualityIndex = -1;

                //index 2 is the header line
                sFields = sLines[2].Split(new char[] { ';' });
                // The delimiter is fixed to a semicolon here, whatever delimiter the run's tables
                // used. Only the two string-value columns are unquoted on each row.
                Dictionary<int, int> dicImportExportFieldIDs = new Dictionary<int, int>();
                for (int i = 0; i < sFields.Length; i++)
                {
                    // Header names are compared as split, without removing quotes, so a quoted
                    // header name does not match.
                    if (iTagNameIndex < 0 && sFields[i].Equals("TagName", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iTagNameIndex = i;
                    }
                    else if (iRawValueIndex < 0 && sFields[i].Equals("RawValue", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iRawValueIndex = i;
                    }
                    else if (iRawValueStringIndex < 0 && sFields[i].Equals("RawValueString", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iRawValueStringIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iQualityOfRawValueIndex < 0 && sFields[i].Equals("QualityOfRawValue", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iQualityOfRawValueIndex = i;
                    }
                    else if (iConditionedValueIndex < 0 && sFields[i].Equals("ConditionedValue", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iConditionedValueIndex = i;
                    }
                    else if (iConditionedValueStringIndex < 0 && sFields[i].Equals("ConditionedValueString", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iConditionedValueStringIndex = i; dicImportExportFieldIDs.Add(i, i);
                    }
                    else if (iQualityIndex < 0 && sFields[i].Equals("Quality", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iQualityIndex = i;
                    }
                    else if (iAverageValueIndex < 0 && sFields[i].Equals("AverageValue", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iAverageValueIndex = i;
                    }
                    else if (iAverageQualityIndex < 0 && sFields[i].Equals("AverageQuality", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iAverageQualityIndex = i;
                    }
                    else if (iDeviationIndex < 0 && sFields[i].Equals("Deviation", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iDeviationIndex = i;
                    }
                    else if (iSsdIndicatorIndex < 0 && sFields[i].Equals("Indicator", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The SSD indicator value comes from the column named Indicator.
                        iSsdIndicatorIndex = i;
                    }
                    else if (iSsdQualityIndex < 0 && sFields[i].Equals("SSDQuality", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        iSsdQualityIndex = i;
                    }
                }

                //the real data starts from index 3
                for (int i = 3; i < sLines.Length; i++)
                {
                    // Semicolons inside quotes are hidden before the split and restored in the
                    // unquoted string columns below.
                    sResult = StringUtils.EscapeCharacterWithinDoubleQuotes(sLines[i], ';', AOLConstants.SemicolonReplacement, out sLine);
                    if (sResult != "")
                    {
                        goto Label_ExitMethod;
                    }

                    sFields = sLine.Split(new char[] { ';' });
                    for (int j = 0; j < sFields.Length; j++)
                    {
                        if (dicImportExportFieldIDs.ContainsKey(j))
                        {
                            //The fields below don't have to have double quotation.
                            sResult = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sFields[j]);
                            if (sResult != "")
                            {
                                goto Label_ExitMethod;
                            }
                            sFields[j] = sFields[j].Replace(AOLConstants.SemicolonReplacement, ";");
                        }
                    }

                    // The tag is found through the first field, upper-cased, and every tag named
                    // in the content must belong to the loaded tag set.
                    sTagNameUpper = sFields[0].ToUpper();
                    if (!m_dicTagNameUTID.ContainsKey(sTagNameUpper))
                    {
                        sResult = string.Format(AOLLocalization.Properties.Resources.DictionaryDoesNotContainTagName, m_dicTagNameUTID, sTagNameUpper);
                        goto Label_ExitMethod;
                    }
                    sTID = m_dicTagNameUTID[sTagNameUpper];

                    // Only tags that appear in the content get values; the rest keep the state
                    // that SetParams gave them.
                    xTagCVTB = AppContentBase.m_dicTIDTagCVTB[sTID];
                    // Numbers are parsed in en-US, and every column here is read without a column
                    // check, so a missing one throws and the catch reports it. Quality and
                    // AverageQuality are converted through QualUtils.QualC2Int, while the raw and
                    // SSD qualities are kept as text.
                    xTagCVTB.RawValue = float.Parse(sFields[iRawValueIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    xTagCVTB.RawValueString = sFields[iRawValueStringIndex];
                    xTagCVTB.RawQual = sFields[iQualityOfRawValueIndex];
                    xTagCVTB.ValQual = QualUtils.QualC2Int(sFields[iQualityIndex]);
                    xTagCVTB.Value = float.Parse(sFields[iConditionedValueIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    xTagCVTB.CharVal = sFields[iConditionedValueStringIndex];
                    xTagCVTB.Average = float.Parse(sFields[iAverageValueIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    xTagCVTB.AvgQual = QualUtils.QualC2Int(sFields[iAverageQualityIndex]);
                    xTagCVTB.SSDev = float.Parse(sFields[iDeviationIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    xTagCVTB.SsdIndicator = float.Parse(sFields[iSsdIndicatorIndex], NumberStyles.Any, AOLConstants.Culture_enUS);
                    xTagCVTB.SSDQual = sFields[iSsdQualityIndex];
                }
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }

        //Called by other classes.
        public string EvaluateAllFormula(string sClientID, string sLogFilePathName)
        {
            string sResult = "";
            try
            {
                // Formulas are evaluated in the order their calculated tags appear in the tags
                // content. The first formula that throws stops the loop, and the formulas after it
                // are not evaluated in this call.
                foreach (string aTID in m_lstFormulaTID)
                {
                    m_dicTIDFormulaTag[aTID].CalcFormula("", true);
                }
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

                // An error is written to the engine log only when a log path is given; the message
                // is returned either way.
                if (sLogFilePathName != "")
                {
                    MessageUtils.LogMessageToEngineLog(sLogFilePathName, sResult, true);
                }
            }
            return sResult;
        }

        /// <summary>
        /// Runs TagGroup.ConvertFormula for callers outside this class, with the action they choose
        /// and this object's name and TID callbacks, so conversions resolve against this run's tag
        /// tables. sFormulaOut is set to an empty string first, so it has a value even when the
        /// conversion throws.
        /// </summary>
        public string ConvertFormu(string sAction, string sFormula, out string sFormulaOut, bool bToDisplayStr)
        {
            string sResult = "";

            sFormulaOut = "";
            try
            {
                sResult = TagGroup.ConvertFormula(sAction, sFormula, GetTagNameFromTID, GetTIDFromTagName, out sFormulaOut, bToDisplayStr);
                if (sResult != "") { goto Label_ExitMethod; }
            }
            catch (System.Exception Ex)
            {
                sResult = Ex.Message + "\r\n" + Ex.StackTrace;
            }
        Label_ExitMethod:
            if (sResult.Length > 0)
            {
                //add routine name
                sResult = sResult + "\r\n" + "Routine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sResult;
        }
    }
}
