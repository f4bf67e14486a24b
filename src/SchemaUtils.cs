/*
 * Supplies fixed schema facts for a set of database tables: the ten process-value column names, a
 * text-driver schema section for a tab-delimited process values file, ID column names per table,
 * tag fields that involve calculations, pick-list IDs per field, and parsing of a typed field
 * value from its text. The class holds no fields and every method is static, so calls may come in
 * any order. Most methods share one error pattern: an exception's message and stack trace go into
 * a string, a Routine suffix naming the class and method is added, and the text is either thrown
 * as a new Exception or returned, where an empty string means success.
 */
using System;

namespace WelraRel
{
    /// <summary>
    /// Its results depend only on the arguments and on the helper and resource classes that
    /// GetIDFldName and ValidateEntry reach.
    /// </summary>
    public class SchemaUtils
    {
        /// <summary>
        /// Fills arrIn with a new ten-element array whose names match Col1 to Col10 of
        /// GetProcValsSchema in order. GetProcValFieldsEx needs a fresh array on each call because
        /// it overwrites the elements in place.
        /// </summary>
        public static void GetProcValFieldArr(out string[] arrIn)
        {
            // sRet stays empty unless the catch fills it, and its length is the only success test
            // below.
            string sRet = "";
            // Set to null before the try so the out parameter is assigned on every path, including
            // when the allocation throws.
            arrIn = null;
            try
            {
                arrIn = new string[10];
                arrIn[0] = "ID";
                arrIn[1] = "ReadOnly";
                arrIn[2] = "TagName";
                arrIn[3] = "Value";
                arrIn[4] = "CharVal";
                arrIn[5] = "Quality";
                arrIn[6] = "AvgVal";
                arrIn[7] = "AvgQual";
                arrIn[8] = "LinkType";
                arrIn[9] = "VariableName";
            }
            catch (Exception err)
            {
                sRet = err.Message + "\r\n" + err.StackTrace;
            }

            // A non-empty sRet means the try failed. The suffixed text is thrown as a plain
            // Exception, so the caller gets no array at all.
            if (sRet.Length > 0)
            {
                // GetCurrentMethod is evaluated twice: ReflectedType.Name gives the class name,
                // and ToString gives the method's return type, name and parameter types.
                sRet += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sRet);
            }
        }

        /// <summary>
        /// Builds a comma-separated, bracket-quoted column list from GetProcValFieldArr. The result
        /// is always "[ID], [ReadOnly], [TagName], [Value], [CharVal], [Quality], [AvgVal],
        /// [AvgQual], [LinkType], [VariableName]".
        /// </summary>
        public static string GetProcValFieldsEx()
        {
            string sRet = "";
            string sCol = "";
            string[] arrIn = null;
            try
            {
                // If the array routine throws, its message already ends in its own Routine suffix.
                // The catch below adds this method's stack trace and suffix, so the final message
                // names the inner routine first, then this one.
                GetProcValFieldArr(out arrIn);
                for (int i = 0; i < arrIn.Length; i++)
                {
                    // Square brackets let names such as Value or ReadOnly be used as identifiers
                    // in a SQL-style column list. The array is this call's own copy, so editing it
                    // in place leaves later calls unaffected.
                    arrIn[i] = "[" + arrIn[i] + "]";
                }
                // Join puts ", " only between elements, so no trailing separator appears.
                sCol = string.Join(", ", arrIn);
            }
            catch (Exception err)
            {
                sRet = err.Message + "\r\n" + err.StackTrace;
            }

            if (sRet.Length > 0)
            {
                sRet += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sRet);
            }
            // Only reached on success, and never empty, because the array always has ten entries.
            return sCol;
        }

        // This should have no tabs in its contents
        public static string GetProcValsSchema()
        {
            // Returns a schema.ini-style section for a text data driver. The bracketed header
            // names the file it applies to, ColNameHeader = True says the first row holds column
            // names, and each ColN line gives a column name and type. Columns 1 to 10 match
            // GetProcValFieldArr name for name and in order, so changing one without the other
            // makes them disagree. Lines are joined with CRLF, and the last line has none.
            return "[ProcessValues.txt]\r\n" +
                "ColNameHeader = True\r\n" +
                "Format = TabDelimited\r\n" +
                "CharacterSet = Unicode\r\n" +
                "Col1=ID Long\r\n" +
                "Col2=ReadOnly Bit\r\n" +
                "Col3=TagName Text\r\n" +
                "Col4=Value Double\r\n" +
                "Col5=CharVal Text\r\n" +
                "Col6=Quality Text\r\n" +
                "Col7=AvgVal Double\r\n" +
                "Col8=AvgQual Text\r\n" +
                "Col9=LinkType Text\r\n" +
                "Col10=VariableName Text";
        }


        // Gets ID fieldname for given tablename
        public static string GetIDFldName(
            string sTableName,
            string sID,
            string sID2,
            out string sIDFldName,
            out string sIDFldName2)
        {
            // Returns an empty string on success or an error string, and never throws: unknown
            // tables and caught exceptions both end up in sRet. Both outs are cleared first, so a
            // caller sees empty names on every failure path.
            string sRet = "";
            sIDFldName = "";
            sIDFldName2 = "";

            try
            {
                // Two non-empty IDs select TypeID plus UID whatever the table name; for example
                // ("UNITS", "3", "7") gives TypeID and UID. If sID is empty, neither branch runs
                // and the method returns an empty string with empty names. A null sID, or a null
                // sID2 when sID is non-empty, throws here and is returned as an error string.
                if (sID.Length > 0 && sID2.Length > 0)
                {
                    // 2 IDs guaranteed
                    sIDFldName = "TypeID";
                    sIDFldName2 = "UID";
                }
                else
                    if (sID.Length > 0)
                {
                    // Reached only when sID alone is non-empty. string.Equals is ordinal and
                    // case-sensitive, so "tags" falls to the unknown-table branch while ("TAGS",
                    // "12", "") gives TID. A null sTableName throws at this first Equals and is
                    // reported through the catch.
                    if (sTableName.Equals("TAGS"))
                    {
                        sIDFldName = "TID";
                    }
                    else if (sTableName.Equals("VARIABLES"))
                    {
                        // These spellings (VarID, SigName, AutoID) differ in case from
                        // GetIDFieldNames, which returns VARID, SIGNAME and AUTOID for the same
                        // tables.
                        sIDFldName = "VarID";
                    }
                    else if (sTableName.Equals("MODELS"))
                    {
                        sIDFldName = "MID";
                    }
                    else if (sTableName.Equals("FORMS"))
                    {
                        sIDFldName = "FID";
                    }
                    else if (sTableName.Equals("SIGTIDS"))
                    {
                        sIDFldName = "SigName";
                    }
                    else if (sTableName.Equals("SIGTIDMIDS"))
                    {
                        // SIGTIDMIDS, CASESCRIPTS, JOURNALS, READSUPSCRIPTS and XFILES all share
                        // the AutoID key name.
                        sIDFldName = "AutoID";
                    }
                    else if (sTableName.Equals("CASESCRIPTS"))
                    {
                        sIDFldName = "AutoID";
                    }
                    else if (sTableName.Equals("JOURNALS"))
                    {
                        sIDFldName = "AutoID";
                    }
                    else if (sTableName.Equals("READSUPSCRIPTS"))
                    {
                        sIDFldName = "AutoID";
                    }
                    else if (sTableName.Equals("XFILES"))
                    {
                        sIDFldName = "AutoID";
                    }
                    else if (sTableName.Equals("SECTIONS"))
                    {
                        // SECTIONS, CLEANUPSPECS and RESULTSPLOTS all use a column named ID.
                        sIDFldName = "ID";
                    }
                    else if (sTableName.Equals("SNAPSHOTS"))
                    {
                        sIDFldName = "SnapshotID";
                    }
                    else if (sTableName.Equals("RUNSEQUENCES"))
                    {
                        sIDFldName = "SEQID";
                    }
                    else if (sTableName.Equals("DCRUNS"))
                    {
                        sIDFldName = "DCRunID";
                    }
                    else if (sTableName.Equals("RESULTSETS"))
                    {
                        sIDFldName = "ResultSetID";
                    }
                    else if (sTableName.Equals("CLEANUPSPECS"))
                    {
                        sIDFldName = "ID";
                    }
                    else if (sTableName.Equals("RESULTSPLOTS"))
                    {
                        sIDFldName = "ID";
                    }
                    else if (sTableName.Equals("BADDATASLICES"))
                    {
                        // From BADDATASLICES onward the shared key is spelled AUTOID in upper
                        // case, unlike the AutoID tables above.
                        sIDFldName = "AUTOID";
                    }
                    else if (sTableName.Equals("BADDATASLICETAGS"))
                    {
                        sIDFldName = "AUTOID";
                    }
                    else if (sTableName.Equals("PATTERNS"))
                    {
                        sIDFldName = "AUTOID";
                    }
                    else if (sTableName.Equals("PATTERNTAGS"))
                    {
                        sIDFldName = "AUTOID";
                    }
                    else if (sTableName.Equals("PATTERNMATCHS"))
                    {
                        sIDFldName = "AUTOID";
                    }
                    else if (sTableName.Equals("TRAININGOBJECTS"))
                    {
                        sIDFldName = "AUTOID";
                    }
                    else if (sTableName.Equals("TRAINEDVARS"))
                    {
                        sIDFldName = "AUTOID";
                    }
                    else if (sTableName.Equals("TRAININGOBJTAGS"))
                    {
                        sIDFldName = "AUTOID";
                    }
                    else if (sTableName.Equals("NNLAYERS"))
                    {
                        sIDFldName = "AUTOID";
                    }
                    else
                    {
                        // Any other name becomes an error built from the
                        // UnknownTableNameEncountered resource, formatted with the table name, and
                        // the outs stay empty. This includes UNITS when only one ID is given.
                        sRet = String.Format(AOLLocalization.Properties.Resources.UnknownTableNameEncountered, sTableName);
                    }
                }
            }
            catch (Exception err)
            {
                sRet = err.Message + "\r\n" + err.StackTrace;
            }

            if (sRet.Length > 0)
            {
                // Unlike the array methods, the suffixed error is returned rather than thrown, so
                // callers must test the result for emptiness.
                sRet += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        //Gets ID fieldname for given tablename
        public static string GetIDFieldNames(string sTableNameU, out string sID1FieldName, out string sID2FieldName)
        {
            // Maps an upper-case table name to its ID column names without needing any ID values.
            // Unlike GetIDFldName, it covers BUTTONMODEL and UNITS, leaves out SNAPSHOTS and the
            // tables listed after it there, and gives no error for an unknown table.
            string sRet = "";
            sID1FieldName = "";
            sID2FieldName = "";

            try
            {
                // A switch on a string compares ordinally and case-sensitively. A null sTableNameU
                // matches no case and goes to default, so null does not throw here.
                switch (sTableNameU)
                {
                    case "MODELS":
                        {
                            sID1FieldName = "MID"; break;
                        }
                    case "TAGS":
                        {
                            sID1FieldName = "TID"; break;
                        }
                    case "VARIABLES":
                        {
                            sID1FieldName = "VARID"; break;
                        }
                    case "SECTIONS":
                        {
                            sID1FieldName = "ID"; break;
                        }
                    case "SIGTIDS":
                        {
                            sID1FieldName = "SIGNAME"; break;
                        }
                    // Five tables share the AUTOID key; for example "JOURNALS" gives AUTOID with
                    // sID2FieldName left empty.
                    case "SIGTIDMIDS":
                    case "CASESCRIPTS":
                    case "JOURNALS":
                    case "READSUPSCRIPTS":
                    case "XFILES":
                        {
                            sID1FieldName = "AUTOID"; break;
                        }
                    case "BUTTONMODEL":
                        {
                            sID1FieldName = "NAME"; break;
                        }
                    case "UNITS":
                        {
                            // UNITS is the only table here with a second ID column. It gets the
                            // same TypeID and UID pair that GetIDFldName picks whenever two IDs
                            // are supplied.
                            sID1FieldName = "TypeID";
                            sID2FieldName = "UID";
                            break;
                        }
                    case "FORMS":
                        {
                            sID1FieldName = "FID"; break;
                        }
                    default:
                        {
                            // Unknown tables leave both names empty but still return an empty
                            // string. Callers detect them by checking sID1FieldName, not the
                            // result.
                            sID1FieldName = ""; break;
                        }
                }
            }
            catch (Exception err)
            {
                sRet = err.Message + "\r\n" + err.StackTrace;
            }

            if (sRet.Length > 0)
            {
                sRet += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

        #region For MMX to SQL cache

        /// <summary>
        /// Returns the ID field name to use for the cache.
        /// </summary>
        /// <param name="sIDFieldName"></param>
        /// <returns></returns>
        public static string MapToIDFieldNameForCache(string sIDFieldName)
        {
            // Returns the argument unchanged, so the cache uses the same ID field name that was
            // passed in; a null input returns null.
            return sIDFieldName;
        }
        #endregion

        //Checks if given fieldname is one of tag fieldname which has calculations involved in it
        public static short GetTagFldType(string sFieldName)
        {
            // Returns 0 for a field with no calculation. Names are compared case-insensitively
            // under the invariant culture, so "averagetag" gives INITTAG_TYPE and "FORMULA" gives
            // FORMULA_TYPE. There is no try block, so a null sFieldName reaches the caller as a
            // NullReferenceException.
            short iRet = 0;

            if (sFieldName.Equals("SSOutputTag", StringComparison.InvariantCultureIgnoreCase))
            {
                // SSOutputTag, AverageTag and InitTag all map to the same INITTAG_TYPE code.
                iRet = (int)TagFldTypeEnum.INITTAG_TYPE;
            }
            else if (sFieldName.Equals("AverageTag", StringComparison.InvariantCultureIgnoreCase))
            {
                iRet = (int)TagFldTypeEnum.INITTAG_TYPE;
            }
            else if (sFieldName.Equals("InitTag", StringComparison.InvariantCultureIgnoreCase))
            {
                iRet = (int)TagFldTypeEnum.INITTAG_TYPE;
            }
            else if (sFieldName.Equals("Formula", StringComparison.InvariantCultureIgnoreCase))
            {
                iRet = (int)TagFldTypeEnum.FORMULA_TYPE;
            }

            return iRet;
        }

        /// <summary>
        /// Returns special fieldtype of the given table, field if applicable
        /// </summary>
        /// <param name="sTableNameU"></param>
        /// <param name="sFieldNameU"></param>
        /// <returns></returns>
        public static AOLSpecialFieldEnum SpecialFieldFlag(string sTableNameU, string sFieldNameU)
        {
            // Despite the U suffix, both names are compared case-insensitively, so ("Tags",
            // "InitTagDescription") also yields InitTagDescription. Every other pair yields None.
            string sRet = "";
            AOLSpecialFieldEnum iSpecialFieldType = AOLSpecialFieldEnum.None;
            try
            {
                // The && stops after a non-matching table, so a null field name only fails when
                // the table is TAGS, while a null table name fails at once. Either failure is
                // rethrown below with the routine suffix.
                if (sTableNameU.Equals("TAGS", StringComparison.InvariantCultureIgnoreCase) 
                    && sFieldNameU.Equals("INITTAGDESCRIPTION", StringComparison.InvariantCultureIgnoreCase))
                {
                    iSpecialFieldType = AOLSpecialFieldEnum.InitTagDescription;
                }
            }
            catch (Exception err)
            {
                sRet = err.Message + "\r\n" + err.StackTrace;
            }

            if (sRet.Length > 0)
            {
                sRet += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sRet);
            }
            return iSpecialFieldType;
        }

        //Gets list id for a given field name
        public static short GetFldListID(string sTableNameU, string sFieldNameU, out ListTypeEnum iListType)
        {
            // Returns a list ID, and through iListType the kind of list the field draws from.
            // Unknown tables or fields get the starting pair of 0 and NotAList. Because 0 is also
            // a real ID for TAGTYPE, OVERRIDETAG and others, callers must read iListType, not the
            // number, to know whether a field has a list.
            string sRet = "";
            short iRet = 0;
            iListType = ListTypeEnum.NotAList;
            try
            {
                // Outer and inner switches compare ordinally, so both names must already be upper
                // case. A null name matches no case and leaves the defaults.
                switch (sTableNameU)
                {
                    case "SETUP":
                        switch (sFieldNameU)
                        {
                            case "IMPLBOUNDSHONORED":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 4; break;
                            case "EXTTARGETTYPE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 5; break;
                            case "STARTCYCDATASOURCE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 26; break;
                            case "READSUPPINPUT":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 27; break;
                            case "SSDEVSTATFLAG":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 3; break;
                            case "MESSAGELEVEL":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 2; break;
                            case "XFILEBASEREFWRF":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 29; break;
                            case "RUNSEQUENCEINTERVALUNITS":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 40; break;
                            // Two fields can share one list: DATATOINCLUDEOD and DATATOINCLUDESS
                            // both give ConstantList 46.
                            case "DATATOINCLUDEOD":
                            case "DATATOINCLUDESS":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 46; break;
                            case "MATCHEDDATAOPTION":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 47; break;
                        }
                        break;
                    case "TAGS":
                        switch (sFieldNameU)
                        {
                            case "TAGTYPE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 0; break;
                            // UnitType, Units, Formula, CimIODevice, TagSection and Model entries
                            // set only the list type and leave iRet at 0, so for these kinds the
                            // number carries nothing.
                            case "UNITTYPE":
                                iListType = ListTypeEnum.UnitType;
                                break;
                            case "SOURCEUNITS":
                            case "DISPLAYUNITS":
                                iListType = ListTypeEnum.Units;
                                break;
                            case "FORMULA":
                                iListType = ListTypeEnum.Formula;
                                break;
                            case "OUTPUTTOIMD":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 29; break;
                            case "VALUEDATATYPE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 10; break;
                            case "CIMIODEVICE":
                                iListType = ListTypeEnum.CimIODevice;
                                break;
                            case "VALIDATED":
                            case "ADSAVALIDATED":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 28; break;
                            // VariantList IDs here include 102, 103 and 104, while OVERRIDETAG
                            // uses 0 and VARIABLENAME -1. The same number may recur across tables,
                            // for example 104 for INITTAG here and for SWITCHTAG in SECTIONS.
                            case "SSOUTPUTTAG":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 102; break;
                            case "SECTION":
                                iListType = ListTypeEnum.TagSection;
                                break;
                            case "AVERAGETAG":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 103; break;
                            case "SSTYPE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 20; break;
                            case "SSMETHOD":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 18; break;
                            case "INITTAG":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 104; break;
                            case "PARAMDATATYPE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 19; break;
                            case "TESTVALUESTATUS":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 23; break;
                            case "SCALE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 31; break;
                            case "IFNOTGOOD":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 30; break;
                            case "OVERRIDETAG":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 0; break;
                            case "VARIABLENAME":
                                iListType = ListTypeEnum.VariantList;
                                iRet = -1; break;
                        }
                        break;
                    case "VARIABLES":
                        switch (sFieldNameU)
                        {
                            case "MID":
                                iListType = ListTypeEnum.Model;
                                break;
                            case "BADDATAFLAG":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 11; break;
                            case "VARUNITSTYPE":
                                iListType = ListTypeEnum.UnitType;
                                break;
                            case "VARIABLEUNITS":
                                iListType = ListTypeEnum.Units;
                                break;
                            // Six pairing fields share VariantList -1, the same value VARIABLENAME
                            // uses in TAGS.
                            case "PARAMETERPAIR":
                            case "SECMEAS":
                            case "MANIPULATEDPAIR":
                            case "PAIREDTO":
                            case "ALTERNATETO":
                            case "CONTROLLEDPAIR":
                                iListType = ListTypeEnum.VariantList;
                                iRet = -1; break;
                            case "OVERRIDEFLAG":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 12; break;
                            case "PARAMFLAG":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 13; break;
                            case "BOUNDSUPPER1FLAG":
                            case "BOUNDSUPPER2FLAG":
                            case "BOUNDSLOWER1FLAG":
                            case "BOUNDSLOWER2FLAG":
                            case "STEPCASE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 14; break;
                            case "OPTDVFLAG":
                            case "CTRLDV1FLAG":
                            case "CTRLDV2FLAG":
                            case "CTRLDV3FLAG":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 15; break;
                            case "ACTIONFOROFFOPTONCTRL":
                            case "ACTIONFOROFFOPTOFFCTRL":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 16; break;
                            case "SOURCETAGTYPE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 32; break;
                            // Twenty-one tag-reference fields share VariantList 0. For example
                            // ("VARIABLES", "STEP") returns 0 with VariantList, while
                            // ("VARIABLES", "STEPCASE") returns 14 with ConstantList.
                            case "SOURCETAG":
                            case "BOUNDSUPPER1TAG":
                            case "BOUNDSUPPER2TAG":
                            case "BOUNDSLOWER1TAG":
                            case "BOUNDSLOWER2TAG":
                            case "STEP":
                            case "STARTPOSITION":
                            case "WEIGHTTAG":
                            case "OPTDV":
                            case "CTRLDV1":
                            case "CTRLDV2":
                            case "CTRLDV3":
                            case "DMCHIGH":
                            case "DMCLOW":
                            case "SETPOINT":
                            case "CTRLLASTRUNTIME1":
                            case "CTRLLASTRUNTIME2":
                            case "CTRLLASTUPDATETIME1":
                            case "CTRLLASTUPDATETIME2":
                            case "DMCPUPDATEFLAG":
                            case "ALTSOURCETAG":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 0; break;
                            case "TARGETTAG":
                            case "RTORESULTSVALUE":
                            case "RTORESULTSMOVE":
                            case "LOOKAHEADRESULT":
                            case "FULLCASEOUTTAG":
                            case "ACTIVECONSTRAINT":
                            case "SHADOWPRICE":
                            case "IMPLEMENTTARGET":
                            case "IMPLEMENTMOVE":
                            case "IMPLEMENTFLAG":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 107; break;
                            case "SETPOINTCHANGEOPTION":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 17; break;
                        }
                        break;
                    // SIGTIDS and SIGTIDMIDS are handled identically: only their TID field has a
                    // list, VariantList 106.
                    case "SIGTIDS":
                        switch (sFieldNameU)
                        {
                            case "TID":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 106; break;
                        }
                        break;
                    case "SIGTIDMIDS":
                        switch (sFieldNameU)
                        {
                            case "TID":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 106; break;
                        }
                        break;
                    case "SECTIONS":
                        switch (sFieldNameU)
                        {
                            case "SWITCHTAG":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 104; break;
                            case "SOLUTIONSSD":
                            case "RAMPSSD":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 107; break;
                        }
                        break;
                    // The XFILES case fields reuse ConstantList 29, the same ID as
                    // TAGS.OUTPUTTOIMD and SETUP.XFILEBASEREFWRF.
                    case "XFILES":
                        switch (sFieldNameU)
                        {
                            case "CASE1":
                            case "CASE2":
                            case "FULLCASE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 29; break;
                        }
                        break;
                    case "RESULTSETS":
                        switch (sFieldNameU)
                        {
                            case "REINITIALIZATION":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 38; break;
                            case "STATUS":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 34; break;
                        }
                        break;
                    case "SNAPSHOTS":
                        switch (sFieldNameU)
                        {
                            case "SNAPSHOTTYPE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 33; break;
                            // RESULTSETID sets VariantList but leaves the ID at 0.
                            case "RESULTSETID":
                                iListType = ListTypeEnum.VariantList;
                                break;
                        }
                        break;
                    case "CLEANUPSPECS":
                        switch (sFieldNameU)
                        {
                            case "AGEUNITS":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 39; break;
                        }
                        break;
                    case "MODELS":
                        switch (sFieldNameU)
                        {
                            case "POSTRUNWAITUNITS":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 41;
                                break;
                            case "PRERUNCONDITION":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 0; break;
                            case "NUMCONSECUTIVESUCCRUNS":
                            case "DATEOFLASTSUCCESSFULRUN":
                            case "TIMEOFLASTSUCCESSFULRUN":
                            case "TAGTORESETAFTERSUCCRUN":
                            case "MODELRUNSTATUS":
                                iListType = ListTypeEnum.VariantList;
                                iRet = 101; break;
                            case "CASE1SOLMODE":
                            case "CASE2SOLMODE":
                                iListType = ListTypeEnum.ConstantList;
                                iRet = 8; break;
                        }
                        break;
                    case "BADDATASLICES":
                        // The == operator on strings compares ordinally, matching the
                        // case-sensitive switches above.
                        if (sFieldNameU == "DATAOPTION")
                        {
                            iListType = ListTypeEnum.ConstantList;
                            iRet = 45;
                        }
                        break;
                }
            }
            catch (Exception err)
            {
                sRet = err.Message + "\r\n" + err.StackTrace;
            }

            if (sRet.Length > 0)
            {
                sRet += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                // Any caught exception is rethrown with the routine suffix, so this method never
                // returns an error value, only a list ID.
                throw new Exception(sRet);
            }
            return iRet;
        }

        // Validate the entry
        // xStr     : original entry in column
        // xObj     : converted entry
        public static string ValidateEntry(string sTableNameU, string sFieldNameU, string xStr, out Object xObj)
        {
            // Turns one column's raw text into a typed value in xObj. It returns an empty string
            // on success or an error string on failure, and never throws. xObj starts as
            // DBNull.Value and keeps it whenever a parse fails, because each parse is the only
            // assignment in its branch.
            string sRet = "";
            xObj = DBNull.Value;
            try
            {
                // Empty text takes the field's default from AOLSystemHelper.GetFldDefault, whose
                // result string becomes this method's result. A null xStr throws here and comes
                // back as an error string with xObj still DBNull.
                if (xStr.Length == 0)
                {
                    sRet = AOLSystemHelper.GetFldDefault(sTableNameU, sFieldNameU, out xObj);
                }
                else
                {
                    short iAOLDataType;
                    // The field's type code decides the parse. A non-empty result from
                    // GetAOLDataType skips parsing and is returned with the routine suffix.
                    sRet = AOLSystemHelper.GetAOLDataType(sTableNameU, sFieldNameU, out iAOLDataType);
                    if (sRet.Length == 0)
                    {
                        switch (iAOLDataType)
                        {
                            case (int)AOLFieldEnum.SHORT:
                                // NumberStyles.Any allows signs, group separators, currency
                                // symbols, parentheses, exponents and surrounding spaces under the
                                // Culture_enUS format provider. For integer types a decimal point
                                // is accepted only with zero fractional digits, so "12.0" gives 12
                                // but "12.5" throws, as does "40000" for short by overflow.
                                xObj = short.Parse(xStr, System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS);
                                break;
                            case (int)AOLFieldEnum.FLOAT:
                                xObj = float.Parse(xStr, System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS);
                                break;
                            case (int)AOLFieldEnum.TEXT8:
                            case (int)AOLFieldEnum.TEXT80:
                            case (int)AOLFieldEnum.TEXT255:
                            case (int)AOLFieldEnum.NOTEXT:
                                // All four text types store the entry unchanged; no length is
                                // checked here.
                                xObj = xStr;
                                break;
                            case (int)AOLFieldEnum.INT32:
                            case (int)AOLFieldEnum.TAGNAME:
                                // TAGNAME entries are parsed as Int32 just like INT32, so the text
                                // must be numeric for this type.
                                xObj = int.Parse(xStr, System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS);
                                break;
                            case (int)AOLFieldEnum.DOUBLE:
                                xObj = double.Parse(xStr, System.Globalization.NumberStyles.Any, AOLConstants.Culture_enUS);
                                break;
                            case (int)AOLFieldEnum.BOOL:
                                // Boolean.Parse accepts only True or False, in any case and with
                                // surrounding spaces. Text such as "1" or "yes" throws and becomes
                                // an error string.
                                xObj = Boolean.Parse(xStr);
                                break;
                            case (int)AOLFieldEnum.DATE_TIME:
                                // The date is read through the Culture_enUS format provider, so
                                // the order of day and month follows that culture.
                                xObj = DateTime.Parse(xStr, AOLConstants.Culture_enUS);
                                break;
                            default:
                                // A type code not handled above yields the UnknownDataType
                                // resource text, with xObj left as DBNull.
                                sRet = AOLLocalization.Properties.Resources.UnknownDataType;
                                break;
                        }
                    }
                }

            }
            catch (Exception err)
            {
                // Invalid entry
                sRet = err.Message + "\r\n" + err.StackTrace;
            }

            if (sRet.Length > 0)
            {
                // Every non-empty result gets the routine suffix, including messages passed back
                // from AOLSystemHelper, so callers should test for emptiness rather than match the
                // text.
                sRet += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }
            return sRet;
        }

    }
}
