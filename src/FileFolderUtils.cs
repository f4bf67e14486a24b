/*
 * Splits one delimited text dump of many tables into a separate "<table>.txt" file per table in a
 * work directory, and records each table's header field list and record count in arrays indexed by
 * the table's position in arrTable. PutWholeDump drives the flow: it checks the culture, the work
 * directory and the version, cuts the dump at its table markers, applies version-, build- and
 * table-specific rewrites to each chunk, then strips the table-name line and writes the file.
 * SplitSigTIDsTable is called from it to move model-wise signal rows out of the SigTIDs chunk into
 * separate SigTIDMIDs content. ReprocessGridRowGridColumn runs after every chunk is written and
 * keeps only the GridRow and GridColumn rows whose grid ID appears in GridDisplay.txt. Every
 * method reports failure by returning a non-empty message with the routine name appended, and
 * returns "" on success.
 */
using AOLLocalization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;

namespace WelraRel
{
    public partial class FileFolderUtils
    {
        /// <summary>
        /// Returns "" on success or an error message otherwise. arrFlds and arrRSCount are indexed
        /// by each table's position in arrTable, so arrRSCount must be at least as long as
        /// arrTable. A table whose chunk is skipped keeps null in arrFlds and whatever count the
        /// caller passed in. Flags and names found in one chunk, such as the build number,
        /// migration flags and RTO model name, shape how later chunks are handled, so the order of
        /// tables in the dump matters.
        /// </summary>
        public static string PutWholeDump(string sPw, string sWorkDir, string[] arrTable, string textDB, string sDelimiter, string sVer, string sCultureOfDataSource, out string[] arrFlds
                                , ref int[] arrRSCount, out string sRTOModelName, out List<Tuple<string, string>> lstFieldNameValueFromSetupToModels, out bool bCurVerMigrationOn, out bool bNeedToAddMIDToCRJX, out bool bNeedToSplitSigTIDs, out int iBuildNumberInDump)
        {
            string sMessage = "";
            string sWorkDir2 = "", sFileName = "";
            string[] arrSrc = null;
            string sSrc = null, sFileContent = null;
            Dictionary<string, int> dicTableNameIndex = null;
            Dictionary<int, int> dicGridID = null;
            int nIndex, nRSCount, nGridID, i;
            int iTestValueIndex, iManualInputValueIndex;
            string[] arrLine;
            float fVersion = 0;
            string sField = null;
            string[] arrField2;
            bool bMeetsExpect;
            bool bSetup, bTags, bModels, bAreTagVars, bSigTIDs, bBadDataSlices;

            bool bHasCultureMismatch2 = false;
            CultureInfo ciOrigin = null, ciDataSource = null, ciUs = null;
            string sCurrentCulture;

            string sFile;
            string sFileAdd = "";
            List<string> lstFieldName;
            UnitsGroup unitsGroup = null;

            // All out parameters get defaults before any work is done, so every goto Label_End
            // path and the catch path return them with defined values.
            sRTOModelName = "";
            lstFieldNameValueFromSetupToModels = new List<Tuple<string, string>>();

            arrFlds = null;
            bCurVerMigrationOn = false;
            bNeedToAddMIDToCRJX = false;
            bNeedToSplitSigTIDs = false;
            iBuildNumberInDump = 0;

            try
            {
                // The culture name is compared case-insensitively. When it differs, ciUs becomes
                // the data-source culture and every chunk is later converted to en-US before it is
                // written. A culture name that CultureInfo does not recognise throws, and the
                // catch turns that into the returned message.
                ciOrigin = System.Threading.Thread.CurrentThread.CurrentCulture;
                sCurrentCulture = ciOrigin.ToString();
                if (sCultureOfDataSource.Equals(sCurrentCulture, StringComparison.InvariantCultureIgnoreCase))
                {
                    bHasCultureMismatch2 = false;
                    ciUs = ciOrigin;
                }
                else
                {
                    bHasCultureMismatch2 = true;
                    ciDataSource = new CultureInfo(sCultureOfDataSource);
                    ciUs = ciDataSource;
                }

                // CheckWorkDir reports problems as a message, and any non-empty message ends
                // processing at once.
                sMessage = AppUtils.CheckWorkDir(sWorkDir);
                if (sMessage.Length > 0) { goto Label_End; }
                // sWorkDir2 carries a trailing separator and is the base for every file path built
                // below.
                sWorkDir2 = sWorkDir + Path.DirectorySeparatorChar;

                if (!Directory.Exists(sWorkDir))
                {
                    Directory.CreateDirectory(sWorkDir);
                }
                // The version is parsed in en-US format, so "37.4" becomes 37.4f. That value is
                // then compared against the 37.5 migration threshold and the 34.5–35.5 Tags window
                // further down.
                sMessage = StringUtils.StringInEnUSToFloat(sVer, out fVersion);
                if (sMessage.Length > 0) { goto Label_End; }

                arrFlds = new string[arrTable.Length];

                dicTableNameIndex = new Dictionary<string, int>();
                // Keys are upper-cased table names, which makes lookups case-insensitive. A
                // duplicate name in arrTable makes Add throw, and the catch reports it. Each
                // table's old output file is deleted first, so a table that is absent from this
                // dump does not leave an earlier file behind.
                for (i = 0; i < arrTable.Length; i++)
                {
                    dicTableNameIndex.Add(arrTable[i].ToUpper(), i);

                    sFileName = sWorkDir2 + arrTable[i] + ".txt";
                    if (File.Exists(sFileName))
                    {
                        File.Delete(sFileName);
                    }
                }
                // SIGTIDMIDS must be listed in arrTable because the SigTIDs split writes its field
                // list and count at that index. The value stored in nIndex here is overwritten
                // before it is read.
                if (dicTableNameIndex.ContainsKey("SIGTIDMIDS"))
                {
                    nIndex = dicTableNameIndex["SIGTIDMIDS"];
                }
                else
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.DoesNotContainKey, "dicTableNameIndex", "SIGTIDMIDS");
                    goto Label_End;
                }

                //Split text
                if (sVer == "11.1")
                {
                    // The 11.1 dump has no header block before the first table, so a blank line is
                    // prepended to make the first table match the separator; element 0 is then an
                    // empty header like other versions.
                    arrSrc = ("\r\n\r\n" + textDB).Split(new string[] { "\r\n\r\nTable-" }, StringSplitOptions.None);
                }
                else
                {
                    // Element 0 is the text before the first "Table-" marker and is treated as the
                    // header, which is why the loop below starts at 1.
                    arrSrc = textDB.Split(new string[] { "\r\n\r\nTable-" }, StringSplitOptions.RemoveEmptyEntries);
                    if (arrSrc[0].Length == 0)
                    {
                        sMessage = AOLLocalization.Properties.Resources.FileHeaderCannotBeBlank;
                        goto Label_End;
                    }
                }
                for (i = 1; i < arrSrc.Length; i++)
                {
                    if (arrSrc[i].Length == 0)
                    {
                        continue;
                    }

                    arrLine = arrSrc[i].Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);

                    nRSCount = arrLine.Length;
                    // A chunk with two or fewer non-empty lines has no data rows. It is skipped,
                    // so no file is written and its count stays unchanged.
                    if (nRSCount <= 0 || nRSCount <= 2)
                    {
                        continue;
                    }

                    string sTableNameOriginal = arrLine[0].Trim();
                    string sTableNameUpperCase = sTableNameOriginal.ToUpper();
                    // A table name that is not in arrTable aborts the whole dump rather than being
                    // skipped.
                    if (!dicTableNameIndex.ContainsKey(sTableNameUpperCase))
                    {
                        sMessage = string.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered, sTableNameOriginal);
                        goto Label_End;
                    }

                    bSetup = sTableNameOriginal.Equals("Setup", StringComparison.InvariantCultureIgnoreCase);
                    bTags = sTableNameOriginal.Equals("Tags", StringComparison.InvariantCultureIgnoreCase);
                    bModels = sTableNameOriginal.Equals("Models", StringComparison.InvariantCultureIgnoreCase);
                    bAreTagVars = sTableNameOriginal.Equals("Variables", StringComparison.InvariantCultureIgnoreCase);
                    bSigTIDs = sTableNameOriginal.Equals("SigTIDs", StringComparison.InvariantCultureIgnoreCase);
                    bBadDataSlices = sTableNameOriginal.Equals("BadDataSlices", StringComparison.InvariantCultureIgnoreCase);

                    // The Setup, Tags, Variables and BadDataSlices chunks are rewritten in place.
                    // Each step below reads sFileContent as left by the step before it.
                    if (bSetup || bTags || bAreTagVars || bBadDataSlices)
                    {
                        sFileContent = arrSrc[i];
                        if (bSetup)
                        {
                            // Get BuildNumber info.
                            sMessage = StringUtils.GetBuildNumberFromSetupDump(sDelimiter, sFileContent, ref iBuildNumberInDump);
                            if (sMessage != "")
                            {
                                goto Label_End;
                            }

                            if (CurVerMigrationUtils.m_CurVerMigrationActive)
                            {
                                sMessage = CurVerMigrationUtils.GetVCurVerMigrationNeeds(fVersion, iBuildNumberInDump, out bCurVerMigrationOn);
                                if (sMessage != "")
                                {
                                    goto Label_End;
                                }
                            }
                        }
                        // Values of fields that move from Setup to Models are captured before
                        // RemoveObsoleteFieldsATableExport rewrites the same Setup content below.
                        if ((fVersion < 37.5 || bCurVerMigrationOn) && bSetup)
                        {
                            sMessage = GetValuesForFieldsMigratedFromSetupToModels(fVersion, sDelimiter, sFileContent, out lstFieldNameValueFromSetupToModels);
                            if (sMessage != "")
                            {
                                goto Label_End;
                            }
                        }
                        if (bSetup || bTags || bAreTagVars)
                        {
                            sMessage = StringUtils.RemoveObsoleteFieldsATableExport(sTableNameOriginal, sDelimiter, ref sFileContent);
                            if (sMessage != "")
                            {
                                goto Label_End;
                            }
                        }

                        // bNeedToSplitSigTIDs is set only while the Setup chunk is being
                        // processed, so SigTIDs is split only if Setup comes earlier in the dump.
                        if ((fVersion < 37.5 || bCurVerMigrationOn) && bSetup)
                        {
                            sMessage = CurVerMigrationUtils.GetSplitSigTIDsTableFlag(fVersion, iBuildNumberInDump, out bNeedToSplitSigTIDs);
                            if (sMessage != "")
                                goto Label_End;
                        }

                        if (bSetup && CurVerMigrationUtils.m_CurVerMigrationActive)
                        {
                            sMessage = CurVerMigrationUtils.GetVCurVerMigrationNeeds(fVersion, iBuildNumberInDump, out bCurVerMigrationOn);
                            if (sMessage != "")
                            {
                                goto Label_End;
                            }
                            // AddMIDToCRJX flag.
                            sMessage = CurVerMigrationUtils.GetV12AddMIDToCRJXFlag(arrSrc[1 + dicTableNameIndex["CaseScripts".ToUpper()]], out bNeedToAddMIDToCRJX);
                            if (sMessage != "")
                            {
                                goto Label_End;
                            }
                        }

                        if (bTags || bAreTagVars)
                        {
                            sMessage = TypeUtils.ProcessDefaultForFieldsWithFixList(sTableNameOriginal, sDelimiter, 1, ref sFileContent);
                            if (sMessage.Length > 0)
                            {
                                goto Label_End;
                            }
                        }

                        // The rewritten content is stored back and re-split so that arrLine, which
                        // later supplies the header line and the record count, matches the new
                        // text. Every later rewrite block repeats this pattern.
                        arrSrc[i] = sFileContent;
                        arrLine = arrSrc[i].Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                    }

                    // Tags, Setup and Xfiles values go through ConvertStringValueToInt. Only Tags
                    // and Setup are re-split afterwards.
                    if (bTags || bSetup || sTableNameOriginal.Equals("Xfiles", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sFileContent = arrSrc[i];
                        sMessage = StringUtils.ConvertStringValueToInt(sTableNameOriginal, sDelimiter, 1, ref sFileContent);
                        if (sMessage.Length > 0)
                        {
                            goto Label_End;
                        }
                        arrSrc[i] = sFileContent;
                        if (bTags || bSetup)
                        {
                            arrLine = arrSrc[i].Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                        }
                    }

                    // The RTO model name comes only from the Models chunk. The SigTIDs split and
                    // the ModelName insertion below use it, so Models must come earlier in the
                    // dump than those tables.
                    if ((fVersion < 37.5 || bNeedToSplitSigTIDs || bNeedToAddMIDToCRJX) && bModels)
                    {
                        sMessage = GetRTOModelName(fVersion, sDelimiter, sWorkDir, arrSrc[i], out sRTOModelName);
                        if (sMessage != "")
                        {
                            goto Label_End;
                        }
                    }

                    if (bNeedToSplitSigTIDs && bSigTIDs)
                    {
                        // Any earlier SigTIDMIDs.txt is removed before the split, because that
                        // file is only written again when the split produces content.
                        sFile = sWorkDir2 + "SigTIDMIDs.txt";
                        if (File.Exists(sFile))
                        {
                            File.Delete(sFile);
                        }

                        sFileAdd = "";
                        int iAdded = 0;
                        // The SigTIDs count is written through a ref into its arrRSCount slot.
                        // That slot is assigned again from arrLine further down.
                        sMessage = SplitSigTIDsTable(fVersion, sDelimiter, sRTOModelName, ref arrSrc[i], ref arrRSCount[dicTableNameIndex["SIGTIDS"]], ref sFileAdd, ref iAdded);
                        if (sMessage != "")
                        {
                            goto Label_End;
                        }

                        arrLine = arrSrc[i].Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);

                        if (!string.IsNullOrWhiteSpace(sFileAdd))
                        {
                            arrRSCount[dicTableNameIndex["SIGTIDMIDS"]] = iAdded;

                            string[] arrField = sFileAdd.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                            // The header is stored with its quotes removed. For example, with ";"
                            // as the delimiter, "\"SigName\";\"MID\";\"Description\";\"TID\""
                            // becomes "SigName;MID;Description;TID".
                            arrFlds[dicTableNameIndex["SIGTIDMIDS"]] = arrField[1].Replace("\"", "");

                            // Dropping the name line gives the file the same header-then-rows
                            // shape as the other table files. This relies on SplitSigTIDsTable
                            // joining its lines with "\r\n".
                            sFileAdd = sFileAdd.Substring((arrField[0] + "\r\n").Length);

                            sMessage = PutFileContent(sFile, sFileAdd);
                            if (sMessage.Length > 0)
                            {
                                goto Label_End;
                            }
                        }
                    }

                    // Before 37.5, or when MID must be added, CaseScripts, ReadSupScripts,
                    // Journals and Xfiles either get a ModelName field filled from the RTO model
                    // name or, when no name was found, are cut back to their header.
                    if ((fVersion < 37.5 || bNeedToAddMIDToCRJX))
                    {
                        if (sTableNameOriginal.Equals("CaseScripts", StringComparison.InvariantCultureIgnoreCase)
                            || sTableNameOriginal.Equals("ReadSupScripts", StringComparison.InvariantCultureIgnoreCase)
                            || sTableNameOriginal.Equals("Journals", StringComparison.InvariantCultureIgnoreCase)
                            || sTableNameOriginal.Equals("Xfiles", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (!string.IsNullOrEmpty(sRTOModelName))
                            {
                                //Add ModelName field with respect to "MID".
                                sFileContent = arrSrc[i];
                                sMessage = InsertModelNameInACJRXTable(sDelimiter, sTableNameOriginal, sRTOModelName, ref sFileContent);
                                if (sMessage != "")
                                {
                                    goto Label_End;
                                }
                                arrSrc[i] = sFileContent;
                                arrLine = arrSrc[i].Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                            }
                            else
                            {
                                //delete all contents in this table and only leave header.
                                sFileContent = arrSrc[i];
                                sMessage = RemoveContentInACJRXTable(sTableNameOriginal, ref sFileContent);
                                if (sMessage != "")
                                {
                                    goto Label_End;
                                }
                                arrSrc[i] = sFileContent;
                                arrLine = arrSrc[i].Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }
                    }

                    // UnitsTypes and Units share unitsGroup through ref, so state built while
                    // fixing one table is available when fixing the other. The rewritten content
                    // is kept only when the fix reports bMeetsExpect.
                    if (String.Compare(sTableNameOriginal, "UnitsTypes", true) == 0)
                    {
                        sFileContent = arrSrc[i];
                        sMessage = FixUnitsTypesTable(fVersion, sDelimiter, sCultureOfDataSource, ref unitsGroup, ref sFileContent, out bMeetsExpect);
                        if (sMessage != "")
                        {
                            goto Label_End;
                        }
                        if (bMeetsExpect)
                        {
                            arrSrc[i] = sFileContent;
                            arrLine = arrSrc[i].Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                        }
                    }

                    if (String.Compare(sTableNameOriginal, "Units", true) == 0)
                    {
                        sFileContent = arrSrc[i];
                        sMessage = FixUnitsTable(fVersion, sDelimiter, sCultureOfDataSource, ref unitsGroup, ref sFileContent, out bMeetsExpect);
                        if (sMessage != "")
                        {
                            goto Label_End;
                        }
                        if (bMeetsExpect)
                        {
                            arrSrc[i] = sFileContent;
                            arrLine = arrSrc[i].Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                        }
                    }

                    if (String.Compare(sTableNameOriginal, "PATTERNTAGS", true) == 0 || String.Compare(sTableNameOriginal, "PATTERNMATCHS", true) == 0)
                    {
                        // A name field is added to PatternTags and PatternMatchs only for builds
                        // strictly between the two build-number thresholds. The bounds themselves
                        // are excluded.
                        if (iBuildNumberInDump > CurVerMigrationUtils.m_BuildNumber_Add_MinOverallTolerance && iBuildNumberInDump < CurVerMigrationUtils.m_BuildNumber_Add_NameField_To_PatternTagsMatchs)
                        {
                            sFileContent = arrSrc[i];
                            sMessage = AddNameFieldForPatternTagsMatachs(sDelimiter, sTableNameOriginal, ref sFileContent);
                            if (sMessage != "")
                            {
                                goto Label_End;
                            }
                            arrSrc[i] = sFileContent;
                            arrLine = arrSrc[i].Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                        }
                    }

                    nIndex = dicTableNameIndex[sTableNameUpperCase];
                    sField = arrLine[1];

                    if (sTableNameOriginal.Equals("MODELRUNINPUTS", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sField = sField.Replace("\"", "");
                    }
                    else if (sField.IndexOf("\"" + sDelimiter + "\"") >= 0)
                    {
                        int iLength = sField.Length;
                        sField = sField.Substring(1, iLength - 2);
                        sField = sField.Replace("\"" + sDelimiter + "\"", sDelimiter);
                    }

                    arrFlds[nIndex] = sField;
                    // The table-name line is cut off so the file starts at the header. This relies
                    // on the chunk's first line ending in "\r\n".
                    arrSrc[i] = arrSrc[i].Substring((arrLine[0] + "\r\n").Length);
                    // The record count is the number of non-empty lines minus the name and header
                    // lines. For example, 5 lines give 3 records.
                    arrRSCount[nIndex] = arrLine.Length - 2;

                    // For versions between 34.5 and 35.5, the Tags file is written first because
                    // FixTestValueAndManualInputValue works on the file in the work directory.
                    // When either value index is found, "TestValueString" and then
                    // "ManualInputValueString" are appended to the header, and the fixed file is
                    // read back into arrSrc[i].
                    if (fVersion > 34.5 && fVersion < 35.5 && bTags)
                    {
                        sMessage = PutFileContent(sWorkDir2 + sTableNameOriginal + ".txt", arrSrc[i]);
                        if (sMessage.Length > 0)
                        {
                            goto Label_End;
                        }

                        sMessage = FixTestValueAndManualInputValue(sWorkDir2, sDelimiter, ciUs, out iTestValueIndex, out iManualInputValueIndex);
                        if (sMessage != "")
                        {
                            goto Label_End;
                        }

                        if (iTestValueIndex >= 0 || iManualInputValueIndex >= 0)
                        {
                            sField = arrFlds[nIndex];
                            // ToArray turns the delimiter into a character array, so the header is
                            // split on any character of a multi-character delimiter.
                            arrField2 = sField.Split(sDelimiter.ToArray());
                            lstFieldName = new List<string>();
                            for (int j = 0; j < arrField2.Length; j++)
                            {
                                lstFieldName.Add(arrField2[j]);
                            }

                            if (iTestValueIndex >= 0)
                            {
                                lstFieldName.Add("TestValueString");
                            }

                            if (iManualInputValueIndex >= 0)
                            {
                                lstFieldName.Add("ManualInputValueString");
                            }

                            arrFlds[nIndex] = string.Join(sDelimiter, lstFieldName);

                            sMessage = GetFileContent(out arrSrc[i], sWorkDir2 + sTableNameOriginal + ".txt");
                            if (sMessage != "")
                            {
                                goto Label_End;
                            }
                        }
                    }

                    // Values are converted from the data-source culture to en-US before the final
                    // write, but only when the cultures differ.
                    if (bHasCultureMismatch2)
                    {
                        sMessage = StringUtils.ConvertFileContentToEnUS(fVersion, sDelimiter, sTableNameOriginal, ciDataSource, ref arrSrc[i]);
                        if (sMessage.Length > 0)
                        {
                            goto Label_End;
                        }
                    }

                    // This write produces the final table file. For Tags in the 34.5–35.5 window
                    // it overwrites the file written earlier.
                    sMessage = PutFileContent(sWorkDir2 + sTableNameOriginal + ".txt", arrSrc[i]);
                    if (sMessage.Length > 0)
                    {
                        goto Label_End;
                    }

                    // These fixes work on the file that was just written. When
                    // AddPhysicalTypeDisplayNameToDump reports bMeetsExpect, the recorded header
                    // gains "PhysicalTypeDisplayName" at the end.
                    if (bTags || bAreTagVars)
                    {
                        sMessage = FixUnitsNameInDump(sTableNameOriginal, sWorkDir2, sDelimiter, out bMeetsExpect);
                        if (sMessage != "")
                        {
                            goto Label_End;
                        }

                        sMessage = AddPhysicalTypeDisplayNameToDump(sTableNameOriginal, sWorkDir2, sDelimiter, out bMeetsExpect);
                        if (sMessage != "")
                        {
                            goto Label_End;
                        }
                        if (bMeetsExpect)
                        {
                            arrFlds[nIndex] = arrFlds[nIndex] + sDelimiter + "PhysicalTypeDisplayName";
                        }
                    }
                }

                // The grid IDs are collected after every table file exists, reading
                // GridDisplay.txt and skipping its header line. A repeated grid ID makes
                // Dictionary.Add throw, and the catch reports it.
                dicGridID = new Dictionary<int, int>();
                sFileName = sWorkDir2 + "GridDisplay.txt";
                if (File.Exists(sFileName))
                {
                    if (!GetFileContent(sFileName, out sSrc))
                    {
                        sMessage = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sFileName);
                        goto Label_End;
                    }

                    sSrc = sSrc.Trim();
                    if (sSrc.Length > 0)
                    {
                        arrSrc = sSrc.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);

                        for (i = 1; i < arrSrc.Length; i++)
                        {
                            if (arrSrc[i].Trim().Length == 0)
                            {
                                continue;
                            }
                            sMessage = ExtractGridID(arrSrc[i], sDelimiter, out nGridID);
                            if (sMessage.Length > 0)
                            {
                                goto Label_End;
                            }
                            dicGridID.Add(nGridID, nGridID);
                        }
                    }
                }

                // GridRow and GridColumn keep only rows whose grid ID is in dicGridID. Without
                // GridDisplay.txt the set is empty, every row is dropped and the count becomes 0.
                // Both table names must be in arrTable or the index lookup throws.
                sMessage = ReprocessGridRowGridColumn("GridRow", sWorkDir2, dicGridID, sDelimiter, out nRSCount);
                if (sMessage.Length > 0)
                {
                    goto Label_End;
                }
                nIndex = dicTableNameIndex["GridRow".ToUpper()];
                arrRSCount[nIndex] = nRSCount;

                sMessage = ReprocessGridRowGridColumn("GridColumn", sWorkDir2, dicGridID, sDelimiter, out nRSCount);
                if (sMessage.Length > 0)
                {
                    goto Label_End;
                }
                nIndex = dicTableNameIndex["GridColumn".ToUpper()];
                arrRSCount[nIndex] = nRSCount;

                // The doubled-quote fix for Variables runs last, on the file already written to
                // disk.
                sFileName = sWorkDir2 + "Variables.txt";
                if (File.Exists(sFileName))
                {
                    if (!GetFileContent(sFileName, out sFileContent))
                    {
                        sMessage = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sFileName);
                        goto Label_End;
                    }
                    sMessage = StringUtils.ReplaceTwoDoubleQuotesInVariableExport(fVersion, sDelimiter, ref sFileContent);
                    if (sMessage.Length > 0)
                    {
                        goto Label_End;
                    }
                    sMessage = PutFileContent(sFileName, sFileContent);
                    if (sMessage.Length > 0)
                    {
                        goto Label_End;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception becomes the returned message with its stack trace, and control
                // falls through to the common exit.
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }

        // This is the shared exit for every failure path. When a message exists, the class name
        // and the method's signature text are appended after "Routine=".
        Label_End:
            if (dicTableNameIndex != null)
            {
                dicTableNameIndex.Clear();
                dicTableNameIndex = null;
            }
            if (dicGridID != null)
            {
                dicGridID.Clear();
                dicGridID = null;
            }
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\nRoutine=" + (MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod());
            }
            return sMessage;
        }

        // Splits the model-wise signals out of the "SigTIDs" table into "SigTIDMIDs".
        public static string SplitSigTIDsTable(float fVersion, string sDelimiter, string sRTOModelName, ref string sFileSigTIDs, ref int nRecordCountSigTIDs, ref string sFileSigTIDMIDs, ref int nRecordCountSigTIDMIDs)
        {
            string sMessage = "";
            try
            {
                if (sFileSigTIDs == "")
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.FileContentForTableIsBlank, "SigTIDs");
                    goto Label_End;
                }

                // Delimiters longer than one character are rejected because fields are split on a
                // character array and escaped using only its first character.
                if (sDelimiter.Length > 1)
                {
                    sMessage = String.Format(AOLLocalization.Properties.Resources.DelimiterContainsMoreThanOneCharacter, sDelimiter);
                    goto Label_End;
                }

                // This runs before the static retired-name list and the model-wise signal
                // dictionary are read below. A non-empty message aborts the split.
                sMessage = AOLSystemHelper.InitializeAOLSignalInDB();
                if (sMessage != "")
                {
                    goto Label_End;
                }

                bool bKeepSigTIDMIDsTable = !string.IsNullOrEmpty(sRTOModelName);
                List<string> lstLine;
                List<string> lstLineSigTIDMIDs;

                int j;
                string[] arrField;
                char chDelimiter;
                string sLine, sLine2;
                List<string> lstField;
                int nSigName, nSigDescription, nTID;
                string sField, sSigName, sSigDescription, sTID, sSigNameTmp;

                // Retired signal names are removed from SigTIDs
                HashSet<string> hsSigRetiredName = new HashSet<string>();
                foreach (string sSig in AOLSystemHelper.m_lstSignalRetiredForV12)
                {
                    hsSigRetiredName.Add(sSig.ToUpper());
                }

                //Split text
                char[] chArray = sDelimiter.ToCharArray();
                chDelimiter = chArray[0];
                // StringSplitOptions.None keeps blank lines in place, and the row loop skips them.
                // A chunk without a header line makes arrLine2[1] throw, and the catch reports it.
                string[] arrLine2 = sFileSigTIDs.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);

                string sEscape = AOLConstants.SemicolonReplacementEx;

                //update sFileSigTIDs
                arrField = arrLine2[1].Split(chArray);
                nSigName = nSigDescription = nTID = -1;
                lstField = new List<string>();
                // Each header field has its surrounding quotes removed before comparison, and only
                // the first match of each name is kept. All three columns must be present or the
                // method returns an error.
                for (j = 0; j < arrField.Length; j++)
                {
                    sField = arrField[j];
                    lstField.Add(sField);

                    sMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sField);
                    if (sMessage != "")
                    {
                        goto Label_End;
                    }

                    if (nSigName < 0 && sField.Equals("SigName", StringComparison.InvariantCultureIgnoreCase))
                    {
                        nSigName = j;
                    }
                    if (nSigDescription < 0 && sField.Equals("Description", StringComparison.InvariantCultureIgnoreCase))
                    {
                        nSigDescription = j;
                    }
                    if (nTID < 0 && sField.Equals("TID", StringComparison.InvariantCultureIgnoreCase))
                    {
                        nTID = j;
                    }
                }
                if (nSigName < 0)
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.TableDoesNotContainField, "SigTIDs", "SigName");
                    goto Label_End;
                }
                if (nSigDescription < 0)
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.TableDoesNotContainField, "SigTIDs", "Description");
                    goto Label_End;
                }
                if (nTID < 0)
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.TableDoesNotContainField, "SigTIDs", "TID");
                    goto Label_End;
                }

                //output lines
                lstLine = new List<string>();
                // The SigTIDs output starts with the original name and header lines, unchanged.
                lstLine.Add(arrLine2[0]);
                lstLine.Add(arrLine2[1]);
                lstLineSigTIDMIDs = new List<string>();
                lstLineSigTIDMIDs.Clear();
                if (bKeepSigTIDMIDsTable)
                {
                    // The SigTIDMIDs content starts with a name line followed by a quoted header.
                    // PutWholeDump depends on this two-line start when it stores the header and
                    // writes the file.
                    lstLineSigTIDMIDs.Add("SigTIDMIDs");

                    lstField.Clear();
                    lstField.Add("\"SigName\"");
                    lstField.Add("\"MID\"");
                    lstField.Add("\"Description\"");
                    lstField.Add("\"TID\"");
                    lstLineSigTIDMIDs.Add("" + string.Join(sDelimiter, lstField));
                }

                for (j = 2; j < arrLine2.Length; j++)
                {
                    sLine = arrLine2[j];
                    if (sLine.Trim().Length == 0)
                    {
                        continue; // empty line
                    }
                    // Delimiter characters inside quoted values are replaced with sEscape so the
                    // split below keeps each quoted value as one field. The escaped line is used
                    // only for reading fields.
                    sMessage = StringUtils.EscapeCharacterWithinDoubleQuotes(sLine, chDelimiter, sEscape, out sLine2);
                    if (sMessage.Length > 0)
                    {
                        goto Label_End;
                    }

                    arrField = sLine2.Split(chArray);

                    sField = arrField[nSigName].Trim();
                    sMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sField);
                    if (sMessage != "")
                    {
                        goto Label_End;
                    }
                    sSigName = sField;
                    sSigNameTmp = sSigName.Trim().ToUpper();

                    // Retired signals are dropped and appear in neither output table.
                    if (hsSigRetiredName.Contains(sSigNameTmp))
                    {
                        continue;
                    }

                    // Model-wise signals are always removed from SigTIDs, and they are copied to
                    // SigTIDMIDs only when a model name exists.
                    if (AOLSystemHelper.m_dicModelWiseSigNameUDefTagName.ContainsKey(sSigNameTmp))
                    {
                        if (bKeepSigTIDMIDsTable)
                        {
                            sField = arrField[nSigDescription];
                            sMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sField);
                            if (sMessage != "")
                            {
                                goto Label_End;
                            }
                            sSigDescription = sField;

                            sField = arrField[nTID];
                            sMessage = StringUtils.RemoveDoubleQuoteOnLeftAndRightForAString(ref sField);
                            if (sMessage != "")
                            {
                                goto Label_End;
                            }
                            sTID = sField;

                            lstField.Clear();
                            lstField.Add("\"" + sSigName + "\"");
                            lstField.Add("\"" + sRTOModelName + "\"");
                            lstField.Add("\"" + sSigDescription + "\"");
                            lstField.Add("\"" + sTID + "\"");
                            lstLineSigTIDMIDs.Add("" + string.Join(sDelimiter, lstField));
                        }
                        continue;
                    }
                    // Every other row is kept exactly as it appeared in the input.
                    lstLine.Add(arrLine2[j]);
                }

                // Counts exclude the name and header lines. For example, name, header and 3 rows
                // give 5 lines and a count of 3. Blank rows were never added, so they are not
                // counted.
                sFileSigTIDs = string.Join("\r\n", lstLine);
                nRecordCountSigTIDs = lstLine.Count - 2;
                if (bKeepSigTIDMIDsTable)
                {
                    sFileSigTIDMIDs = string.Join("\r\n", lstLineSigTIDMIDs);
                    nRecordCountSigTIDMIDs = lstLineSigTIDMIDs.Count - 2;
                }
                else
                {
                    sFileSigTIDMIDs = "";
                    nRecordCountSigTIDMIDs = 0;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        Label_End:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\nRoutine=" + (MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod());
            }
            return sMessage;
        }

        /// <summary>
        /// Keeps the header and only the rows whose grid ID is a key of dicGridID. The file is
        /// rewritten, or deleted when no rows remain, and nCount is set to the number of kept rows.
        /// A missing or blank file is not an error and leaves nCount at 0.
        /// </summary>
        public static string ReprocessGridRowGridColumn(string sTableName, string sWorkDir2, Dictionary<int, int> dicGridID, string sDelimiter, out int nCount)
        {
            string sMessage = "";
            string sPath;
            string sTable;
            string[] arrLine;
            List<string> lstLine = null;
            nCount = 0;
            try
            {
                sPath = sWorkDir2 + sTableName + ".txt";
                if (!File.Exists(sPath))
                {
                    goto Label_End;
                }

                if (!GetFileContent(sPath, out sTable))
                {
                    sMessage = string.Format(AOLLocalization.Properties.Resources.FailedToGetContentFromFile, sPath);
                    goto Label_End;
                }
                sTable = sTable.Trim();
                if (sTable.Length == 0)
                {
                    goto Label_End;
                }

                arrLine = sTable.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries);
                lstLine = new List<string>();
                lstLine.Add(arrLine[0]);
                {
                    int j, nGridID;
                    for (j = 1; j < arrLine.Length; j++)
                    {
                        if (arrLine[j].Trim().Length == 0)
                        {
                            continue;
                        }
                        sMessage = ExtractGridID(arrLine[j], sDelimiter, out nGridID);
                        if (sMessage.Length > 0)
                        {
                            goto Label_End;
                        }
                        if (dicGridID.ContainsKey(nGridID))
                        {
                            lstLine.Add(arrLine[j]);
                        }
                    }
                }

                // When only the header is left, the file is deleted so no header-only table file
                // remains, and nCount stays 0.
                if (lstLine.Count <= 1)
                {
                    if (File.Exists(sPath))
                    {
                        File.Delete(sPath);
                    }
                }
                else
                {
                    sTable = string.Join("\r\n", lstLine);
                    sMessage = PutFileContent(sPath, sTable);
                    if (sMessage.Length > 0)
                    {
                        goto Label_End;
                    }
                    // nCount excludes the header line. For example, a header plus 4 kept rows
                    // gives a count of 4.
                    nCount = lstLine.Count - 1;
                }
            }
            catch (Exception ex)
            {
                sMessage = ex.Message + "\r\n" + ex.StackTrace;
            }
        // This is the shared exit, where a failure message has the class name and method signature
        // appended after "Routine=".
        Label_End:
            if (sMessage.Length > 0)
            {
                sMessage = sMessage + "\r\nRoutine=" + (MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + MethodInfo.GetCurrentMethod());
            }
            return sMessage;
        }
    }
}
