/*
 * Supplies fixed lookup data and small checks for AOL data handling: field-name lists for units
 * and units-type records, key arrays for variable links, which tables exist in a given file
 * version, dump-file header text, and maps from tag and variable attribute names to group numbers.
 * Nearly every routine works inside a try, turns any exception into its message plus stack trace,
 * adds a "Routine=" line naming the class and method signature, and returns that text, with an
 * empty string meaning success. The table-version checks throw that text instead. The Initialize
 * routines fill shared static collections on a call that finds them empty.
 */
using AOLLocalization.Properties;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// This class contains methods which are shared between different AOLData and UnitsManager Routines
    /// </summary>
    public static partial class AOLSystemHelper
    {
        /// <summary>
        /// Fills lstFieldUnitsTypes with seven field names in a fixed order and returns an empty
        /// string on success or error text ending in a Routine line. The list is created before the
        /// try, so the caller always receives a non-null list, even with an error result. Each call
        /// gives a new list, so changing it has no effect on later calls.
        /// </summary>
        public static string GetUnitsTypesFieldsForModelRunInput(out List<string> lstFieldUnitsTypes)
        {
            // Starting at the empty string is what lets the check after the catch tell success
            // from failure, since only the catch makes the text longer.
            string returnString = AOLConstants.StringEmpty;
            lstFieldUnitsTypes = new List<string>();

            try
            {
                // Names go in the order shown, so a caller reading by index sees Name at 0,
                // UnitsType at 1 and NameInEDR at 6.
                lstFieldUnitsTypes.Add(@"Name");
                lstFieldUnitsTypes.Add(@"UnitsType");
                lstFieldUnitsTypes.Add(@"Removable");
                lstFieldUnitsTypes.Add(@"UsedInAPlus");
                lstFieldUnitsTypes.Add(@"NameInHYSYS");
                lstFieldUnitsTypes.Add(@"NameInACM");
                lstFieldUnitsTypes.Add(@"NameInEDR");
            }
            catch (Exception e)
            {
                // Message and stack trace are joined with CR LF so the whole failure can be shown
                // or logged as one string.
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            // A non-empty text here can only come from the catch, so the Routine suffix is added
            // only on failure.
            if (returnString.Length > 0)
            {
                // ReflectedType.Name gives the class name and the method's ToString gives its
                // return type, name and parameter types. The appended line therefore reads roughly
                // like Routine=AOLSystemHelper.System.String
                // GetUnitsTypesFieldsForModelRunInput(...), which points at the failing overload.
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return returnString;
        }

        /// <summary>
        /// Same contract as GetUnitsTypesFieldsForModelRunInput, but for a units record: eleven
        /// field names in a fixed order, held in a list created before the try.
        /// </summary>
        public static string GetUnitsFieldsForModelRunInput(out List<string> lstFieldUnits)
        {
            string returnString = AOLConstants.StringEmpty;
            lstFieldUnits = new List<string>();

            try
            {
                // Index positions are UID 0, Name 1, TypeID 2, Factor 3, Offset 4, IsBaseUnits 5,
                // then Removable through NameInEDR at 6 to 10. Those last five repeat positions 2
                // to 6 of the units-type list in the same order.
                lstFieldUnits.Add(@"UID");
                lstFieldUnits.Add(@"Name");
                lstFieldUnits.Add(@"TypeID");
                lstFieldUnits.Add(@"Factor");
                lstFieldUnits.Add(@"Offset");
                lstFieldUnits.Add(@"IsBaseUnits");
                lstFieldUnits.Add(@"Removable");
                lstFieldUnits.Add(@"UsedInAPlus");
                lstFieldUnits.Add(@"NameInHYSYS");
                lstFieldUnits.Add(@"NameInACM");
                lstFieldUnits.Add(@"NameInEDR");
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString.Length > 0)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return returnString;
        }

        /// <summary>
        /// This method is used for formatted dump file and matrixed dump file header line creation.
        /// Managing of versioning makes the header line changes a lot,
        /// So it's hard to manage the validation of the file with comparing file header line
        /// This version exclude the version number
        /// </summary>
        /// <param name="sHeader"></param>
        /// <returns></returns>
        public static string GetDumpFileHeader(out string sHeader)
        {
            // Passes AOLConstants.StringSemicolon as the delimiter and en-US as the culture to the
            // three-argument overload. It returns that overload's error text and header unchanged.
            return GetDumpFileHeader(AOLConstants.StringSemicolon, "en-US", out sHeader);
        }

        /// <summary>
        /// This version exclude the version number (no revision overload)
        /// </summary>
        /// <param name="sDelimiter"></param>
        /// <param name="sCulture"></param>
        /// <param name="sHeader"></param>
        /// <returns></returns>
        public static string GetDumpFileHeader(string sDelimiter, string sCulture, out string sHeader)
        {
            string returnString = AOLConstants.StringEmpty;
            // sHeader is cleared before the try, so if building the text throws, the caller gets
            // an empty header together with the error string.
            sHeader = AOLConstants.StringEmpty;

            try
            {
                // The three fields are separated by tab characters. With delimiter ";" and culture
                // en-US, the header is Version=, then VersionHelper.InternalVersion, then a tab,
                // Delimiter=;, a tab and Culture=en-US.
                sHeader = "Version=" + VersionHelper.InternalVersion + "\tDelimiter=" + sDelimiter + "\tCulture=" + sCulture;
            }
            catch (Exception e)
            {
                // Any exception, including one raised while VersionHelper.InternalVersion is read,
                // comes back as text here rather than propagating to the caller.
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString.Length > 0)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return returnString;
        }

        /// <summary>
        /// This version excludes the internal version number
        /// POSSIBLE input fVersion(issued DotZeroVersion) = 37, 36, .., 22
        /// </summary>
        /// <param name="fOldVersion"></param>
        /// <param name="sDelimiter"></param>
        /// <param name="sCulture"></param>
        /// <param name="sHeader"></param>
        /// <returns></returns>
        public static string GetDumpFileHeader(float fOldVersion, string sDelimiter, string sCulture, out string sHeader)
        {
            string returnString = AOLConstants.StringEmpty;
            // As in the other overloads, the header stays empty when the try fails.
            sHeader = AOLConstants.StringEmpty;

            try
            {
                // The layout matches the current-version overload. The Version field here comes
                // from VersionHelper.GetInternalVersionByFloatVersion(fOldVersion) instead of the
                // current internal version. Any exception from that lookup is caught below and
                // returned as text.
                sHeader = "Version=" + VersionHelper.GetInternalVersionByFloatVersion(fOldVersion) + "\tDelimiter=" + sDelimiter + "\tCulture=" + sCulture;
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString.Length > 0)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return returnString;
        }

        /// <summary>
        /// National major tables were added in dot zero offcial release
        /// This returns true if the table is one of the tables which was added in dot zero over 36 aol2 version file
        /// This is used to create user friendly msgbox when an old version format binary file is converted to a NEW binary file
        /// </summary>
        /// <param name="sTableName"></param>
        /// <returns></returns>
        public static bool IsNewTableAddedDuring360(string sTableName)
        {
            string returnString = AOLConstants.StringEmpty;
            // False is both the result for names outside the set and the value left behind if the
            // comparison throws. Because a failure is rethrown below, a false return always means
            // "not in the set".
            bool bReturn = false;

            try
            {
                // Matching is case-insensitive and culture-invariant, so "dcruns" and "DCRUNS"
                // both give true. The set has five names. A null sTableName makes Equals throw,
                // and that exception ends up rethrown below.
                bReturn = (sTableName.Equals("DCRUNS", StringComparison.InvariantCultureIgnoreCase) || sTableName.Equals("RUNSEQUENCES", StringComparison.InvariantCultureIgnoreCase) ||
                    sTableName.Equals("RESULTSETS", StringComparison.InvariantCultureIgnoreCase) || sTableName.Equals("MODELRUNINPUTS", StringComparison.InvariantCultureIgnoreCase) ||
                    sTableName.Equals("SNAPSHOTS", StringComparison.InvariantCultureIgnoreCase));
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString.Length > 0)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // A bool return cannot carry error text, so the failure is thrown as a plain
                // Exception whose message already holds the original message, stack trace and this
                // routine's name. TableExistsForGivenVersion catches it and rethrows with its own
                // Routine line added, so the final text names both routines.
                throw new Exception(returnString);
            }

            return bReturn;
        }

        /// <summary>
        /// Big tables(few millions lines) were added in formal 370(freedom) version
        /// This returns true if the table is one of the tables which was added in 370 file
        /// This is used to create user friendly msgbox when an old freedom version format binary file is converted to a NEW binary file
        /// </summary>
        /// <param name="sTableName"></param>
        /// <returns></returns>
        public static bool IsNewTableAddedDuring370(string sTableName)
        {
            string returnString = AOLConstants.StringEmpty;
            bool bReturn = false;

            try
            {
                // Only two names belong to this set, both compared case-insensitively and
                // culture-invariantly. The set shares no name with the 360 or 380 sets.
                bReturn = (sTableName.Equals("CLEANUPSPECS", StringComparison.InvariantCultureIgnoreCase) ||
                             sTableName.Equals("RESULTSPLOTS", StringComparison.InvariantCultureIgnoreCase));
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString.Length > 0)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Failure is handled as in IsNewTableAddedDuring360: rethrown rather than
                // returned, so false always means the name is not in this set.
                throw new Exception(returnString);
            }

            return bReturn;
        }

        /// <summary>
        /// Neural Network training tables were added in 380 version
        /// This returns true if the table is one of the tables which was added in 380 aol2 version file
        /// This is used to create user friendly msgbox when an old version format binary file is converted to a NEW binary file
        /// </summary>
        /// <param name="sTableName"></param>
        /// <returns></returns>
        public static bool IsNewTableAddedDuring380(string sTableName)
        {
            string returnString = AOLConstants.StringEmpty;
            bool bReturn = false;

            try
            {
                // Eleven names, matched case-insensitively and culture-invariantly. None of them
                // appears in the 360 or 370 sets, which keeps the branches of
                // TableExistsForGivenVersion mutually exclusive.
                bReturn = (sTableName.Equals("BADDATASLICES", StringComparison.InvariantCultureIgnoreCase) || sTableName.Equals("BADDATASLICETAGS", StringComparison.InvariantCultureIgnoreCase) ||
                        sTableName.Equals("PATTERNS", StringComparison.InvariantCultureIgnoreCase) || sTableName.Equals("PATTERNTAGS", StringComparison.InvariantCultureIgnoreCase) ||
                        sTableName.Equals("PATTERNMATCHS", StringComparison.InvariantCultureIgnoreCase) || sTableName.Equals("TRAININGOBJTAGS", StringComparison.InvariantCultureIgnoreCase) ||
                        sTableName.Equals("TRAINEDVARS", StringComparison.InvariantCultureIgnoreCase) || sTableName.Equals("TRAININGOBJECTS", StringComparison.InvariantCultureIgnoreCase) ||
                        sTableName.Equals("TRAININGRESULTS", StringComparison.InvariantCultureIgnoreCase) || sTableName.Equals("NNLAYERS", StringComparison.InvariantCultureIgnoreCase) ||
                        sTableName.Equals("SIGTIDMIDS", StringComparison.InvariantCultureIgnoreCase));
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString.Length > 0)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // As with the other table-set checks, a failure such as a null name is thrown
                // here, never reported as false.
                throw new Exception(returnString);
            }

            return bReturn;
        }

        /// <summary>
        /// POSSIBLE INPUT fVersion=37(formal 37 version),36,35,34,33,...,22
        /// This routine return either true or false based on the input version number
        /// False means 380 tables is not showing up since the input version number is lower than 38.
        /// </summary>
        /// <param name="fVersion"></param>
        /// <param name="sTableName"></param>
        /// <returns></returns>
        public static bool TableExistsForGivenVersion(float fVersion, string sTableName)
        {
            string returnString = AOLConstants.StringEmpty;
            // The result starts as true. Any table outside the three sets therefore exists for
            // every version. Any fVersion of 38 or more returns true without a name check, because
            // each condition tests the version first and short-circuits.
            bool bReturn = true;

            try
            {
                // Sets are checked newest first. The three name sets are disjoint, so at most one
                // branch can match a given name. Example: fVersion 37 with PATTERNS gives false at
                // this branch. fVersion 37 with CLEANUPSPECS fails all three tests and stays true.
                // fVersion 35 with DCRUNS fails the first two name tests and becomes false at the
                // third. A fractional value such as 37.5 still counts as below 38.
                if (fVersion < 38 && IsNewTableAddedDuring380(sTableName))
                {
                    bReturn = false;
                }
                else if (fVersion < 37 && IsNewTableAddedDuring370(sTableName))
                {
                    bReturn = false;
                }
                else if (fVersion < 36 && IsNewTableAddedDuring360(sTableName))
                {
                    bReturn = false;
                }
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString.Length > 0)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // A failure thrown by one of the set checks is caught above and rethrown here with
                // this routine's name added, so callers must be ready for an exception rather than
                // a false result.
                throw new Exception(returnString);
            }

            return bReturn;
        }

        /// <summary>
        /// This list is used for attribute names of one of the tables in AOL Database(CONSTTYPES or UOMNAMES)
        /// REDUNDANT physical basic unit type names should be excluded from the units tags table.
        /// This is used in Update_TableCONSTTYPES.cs and Update_TableUOM.cs
        /// </summary>
        /// <returns></returns>
        public static string InitializeRedundantPhysicalTypeNamesWithDifferentTypeIDs()
        {
            string returnString = AOLConstants.StringEmpty;
            try
            {
                // The set is filled only while it is empty, so repeated calls add nothing. The
                // method returns the empty success string whether it filled the set or found it
                // already filled.
                if (m_hsRedundantPhysicalTypeNamesWithDifferentTypeID.Count == 0)
                {
                    // Four entries are stored upper-cased: ENERGY, ENTROPY, POWER and WORK.
                    m_hsRedundantPhysicalTypeNamesWithDifferentTypeID.Add("Energy".ToUpper());
                    m_hsRedundantPhysicalTypeNamesWithDifferentTypeID.Add("Entropy".ToUpper());
                    m_hsRedundantPhysicalTypeNamesWithDifferentTypeID.Add("Power".ToUpper());
                    m_hsRedundantPhysicalTypeNamesWithDifferentTypeID.Add("Work".ToUpper());
                }
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString.Length > 0)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return returnString;
        }

        /// <summary>
        /// Lazily fills the shared set that IsVariablePairPrimaryFieldName tests against. The three
        /// names are the same three placed in group 2 of the variable attribute map. It follows the
        /// same fill-only-while-empty rule as the other initializers.
        /// </summary>
        public static string InitializeVariablePairPrimaryFieldName()
        {
            string returnString = AOLConstants.StringEmpty;

            try
            {
                // The Count check makes every call after the first a no-op that returns the empty
                // string.
                if (m_hsVariablePairPrimaryFieldNameU.Count == 0)
                {
                    m_hsVariablePairPrimaryFieldNameU.Add("PARAMETERPAIR".ToUpper());
                    m_hsVariablePairPrimaryFieldNameU.Add("SECMEAS".ToUpper());
                    m_hsVariablePairPrimaryFieldNameU.Add("MANIPULATEDPAIR".ToUpper());
                }
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString.Length > 0)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return returnString;
        }

        /// <summary>
        /// Tests sFieldNameU against the three stored upper-case names. A mixed-case argument such
        /// as SecMeas is found only if the set's comparer ignores case.
        /// </summary>
        public static bool IsVariablePairPrimaryFieldName(string sFieldNameU)
        {
            string returnString = AOLConstants.StringEmpty;
            bool bReturn = false;

            try
            {
                // Initialization runs on every call, so callers need no separate setup step; after
                // the first call it only checks Count.
                returnString = InitializeVariablePairPrimaryFieldName();
                if (returnString == AOLConstants.StringEmpty)
                {
                    // Membership is tested only when initialization returned the empty success
                    // string.
                    bReturn = m_hsVariablePairPrimaryFieldNameU.Contains(sFieldNameU);
                }
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString.Length > 0)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            // If initialization reports an error or an exception is caught, bReturn keeps its
            // initial false. A failure therefore reaches the caller as false, the same as a name
            // that is not in the set, and the error text assembled above is not passed on.
            return bReturn;
        }

        /// <summary>
        /// Produces eight link keys in a fixed order. The array is allocated before the try, so the
        /// caller always gets eight slots.
        /// </summary>
        public static string GetKeyArrayForVarSourceTagLink(out string[] arrKey)
        {
            string returnString = AOLConstants.StringEmpty;
            arrKey = new string[8];

            try
            {
                // Keys are exact strings. The first two use the singular prefix Variable_ and the
                // rest use Variables_. Positions 0 to 2 and the final two keys are the same
                // strings that open and close the array from GetKeyArrayForVTLink. Positions 3 to
                // 5 hold Variables_SourceTag, Variables_Critical and Variables_XID.
                arrKey[0] = "Variable_Added";
                arrKey[1] = "Variable_Deleted";
                arrKey[2] = "Variables_Name";
                arrKey[3] = "Variables_SourceTag";
                arrKey[4] = "Variables_Critical";
                arrKey[5] = "Variables_XID";
                arrKey[6] = "Variables_VariableType";
                arrKey[7] = "Variables_MID";
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString != AOLConstants.StringEmpty)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return returnString;
        }

        public static string GetKeyArrayForVTLink(out string[] arrKey)
        {
            string returnString = AOLConstants.StringEmpty;
            // The length comes from m_NumberOfKeysForVTLink: three fixed keys, 31 keys built from
            // AOLConstants.garrVTLinkFldName, and two trailing keys. Example: with a length of 36,
            // every slot is filled contiguously: 0 to 2 fixed, 3 to 33 from the loop, 34 and 35
            // trailing.
            arrKey = new string[m_NumberOfKeysForVTLink];

            try
            {
                arrKey[0] = "Variable_Added";
                arrKey[1] = "Variable_Deleted";
                arrKey[2] = "Variables_Name";

                // kk starts at 2 and is incremented before each write, so i = 1 writes index 3 and
                // i = 31 writes index 33.
                int i, kk = 2;
                for (i = 1; i <= 31; i++)
                {
                    kk++;
                    // Entry 0 of garrVTLinkFldName is never read, so that array needs at least 32
                    // entries. A length below 34 for arrKey makes this write go past the end. That
                    // IndexOutOfRangeException is returned as error text, with arrKey left partly
                    // filled.
                    arrKey[kk] = "Variables_" + AOLConstants.garrVTLinkFldName[i];
                }
                // The trailing keys are placed relative to the array end rather than after kk.
                // Only a length of 36 puts them directly after index 33.
                arrKey[m_NumberOfKeysForVTLink - 2] = "Variables_VariableType";
                arrKey[m_NumberOfKeysForVTLink - 1] = "Variables_MID";
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString != AOLConstants.StringEmpty)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return returnString;
        }

        /// <summary>
        /// Group numbers are directly related to tabs in the viewmanager
        /// Not all tag attributes are usually used. Only attributes which have realistic values are used, otherwise no assigned to avoid extra works.
        /// In old days "Tuning", "Average", "Manipulated", "Improved Convert", "Pavg", "CIMIO" tabs were not even showing in the viewmanager.
        /// So it can be changed according to users' needs
        /// </summary>
        /// <returns></returns>
        public static string InitializeTagAttributeGroupNumbers()
        {
            string returnString = AOLConstants.StringEmpty;

            try
            {
                // The whole map is filled only while it is empty. If Add meets a key that is
                // already present, it throws, and the exception is returned as text. The entries
                // added before that point stay, so Count is no longer zero and later calls will
                // not complete the fill.
                if (m_dicTagVMAttributeNameUGroupNumber.Count == 0)
                {
                    //DCSTAGS , USER ATTRIBUTE, TAGFLAG, DCSREADIGNORE, sCIMIOSourceFile, and DUMMIES 2 AND 3 IN GROUP 9 because they are changing
                    //GROUP 1
                    m_dicTagVMAttributeNameUGroupNumber.Add("TID", 1);
                    // Keys are upper-case attribute names and values are group numbers. The
                    // literal keys total 79 across groups 1 to 7 and 9, so a complete fill holds
                    // 79 plus the number of run-time names.
                    m_dicTagVMAttributeNameUGroupNumber.Add("TAGNAME", 1);
                    m_dicTagVMAttributeNameUGroupNumber.Add("DESCRIPTION", 1);
                    m_dicTagVMAttributeNameUGroupNumber.Add("DCSIMSUNITS", 1);
                    m_dicTagVMAttributeNameUGroupNumber.Add("TAGTYPE", 1);
                    m_dicTagVMAttributeNameUGroupNumber.Add("UNITTYPE", 1);
                    m_dicTagVMAttributeNameUGroupNumber.Add("SOURCEUNITS", 1);
                    m_dicTagVMAttributeNameUGroupNumber.Add("OUTPUTTOIMD", 1);
                    m_dicTagVMAttributeNameUGroupNumber.Add("VALUEDATATYPE", 1);
                    m_dicTagVMAttributeNameUGroupNumber.Add("PHYSICALTYPEDISPLAYNAME", 1);

                    //GROUP 2
                    m_dicTagVMAttributeNameUGroupNumber.Add("DATASOURCE", 2);
                    // Group 2 holds nine keys, from DATASOURCE to IFNOTGOOD.
                    m_dicTagVMAttributeNameUGroupNumber.Add("USEDSFORONLINE", 2);
                    m_dicTagVMAttributeNameUGroupNumber.Add("MEASDELAY", 2);
                    m_dicTagVMAttributeNameUGroupNumber.Add("LOWLIMIT", 2);
                    m_dicTagVMAttributeNameUGroupNumber.Add("LOWLIMITCLAMPFLAG", 2);
                    m_dicTagVMAttributeNameUGroupNumber.Add("UPPERLIMIT", 2);
                    m_dicTagVMAttributeNameUGroupNumber.Add("UPPERLIMITCLAMPFLAG", 2);
                    m_dicTagVMAttributeNameUGroupNumber.Add("BADFLAGFROZENVALUES", 2);
                    m_dicTagVMAttributeNameUGroupNumber.Add("IFNOTGOOD", 2);

                    //GROUP 3 -- If Formula is not given then the group 3 will be deleted when loaded in views
                    m_dicTagVMAttributeNameUGroupNumber.Add("OVERRIDETAG", 3);
                    // Group 3 holds seven keys, the fewest of the literal tag groups.
                    m_dicTagVMAttributeNameUGroupNumber.Add("OVERRIDEVALUE", 3);
                    m_dicTagVMAttributeNameUGroupNumber.Add("OVERRIDEVALUESTRING", 3);
                    m_dicTagVMAttributeNameUGroupNumber.Add("WEIGHTGOOD", 3);
                    m_dicTagVMAttributeNameUGroupNumber.Add("WEIGHTBAD", 3);
                    m_dicTagVMAttributeNameUGroupNumber.Add("AVERAGETAG", 3);
                    m_dicTagVMAttributeNameUGroupNumber.Add("AVERAGEPERIOD", 3);

                    //GROUP 4
                    m_dicTagVMAttributeNameUGroupNumber.Add("SSOUTPUTTAG", 4);
                    m_dicTagVMAttributeNameUGroupNumber.Add("SSTIMESPAN", 4);
                    m_dicTagVMAttributeNameUGroupNumber.Add("SECTION", 4);
                    m_dicTagVMAttributeNameUGroupNumber.Add("SSTYPE", 4);
                    m_dicTagVMAttributeNameUGroupNumber.Add("SSMETHOD", 4);
                    m_dicTagVMAttributeNameUGroupNumber.Add("LIGHTFILTER", 4);
                    m_dicTagVMAttributeNameUGroupNumber.Add("HEAVYFILTER", 4);
                    m_dicTagVMAttributeNameUGroupNumber.Add("TRENDON", 4);
                    m_dicTagVMAttributeNameUGroupNumber.Add("TOLERANCE", 4);
                    m_dicTagVMAttributeNameUGroupNumber.Add("TRENDTOLERANCE", 4);

                    //GROUP 5
                    m_dicTagVMAttributeNameUGroupNumber.Add("CIMIODEVICE", 5);
                    m_dicTagVMAttributeNameUGroupNumber.Add("CIMIOSOURCE", 5);
                    m_dicTagVMAttributeNameUGroupNumber.Add("CIMIOUNIT", 5);
                    m_dicTagVMAttributeNameUGroupNumber.Add("CIMIOFORMAT", 5);
                    m_dicTagVMAttributeNameUGroupNumber.Add("VALIDATED", 5);
                    m_dicTagVMAttributeNameUGroupNumber.Add("ADSAVALIDATED", 5);
                    m_dicTagVMAttributeNameUGroupNumber.Add("VALIDATIONOPTION", 5);
                    m_dicTagVMAttributeNameUGroupNumber.Add("FORMULA", 5);
                    m_dicTagVMAttributeNameUGroupNumber.Add("MANUALINPUTVALUE", 5);
                    m_dicTagVMAttributeNameUGroupNumber.Add("MANUALINPUTVALUESTRING", 5);

                    //GROUP 6 --- In viewmanager, SOURCE UNITS is no more needed for local tags
                    m_dicTagVMAttributeNameUGroupNumber.Add("INITTAG", 6);
                    m_dicTagVMAttributeNameUGroupNumber.Add("INITTAGDESCRIPTION", 6);
                    m_dicTagVMAttributeNameUGroupNumber.Add("PARAMETERNAME", 6);
                    m_dicTagVMAttributeNameUGroupNumber.Add("PARAMUNITS", 6);
                    m_dicTagVMAttributeNameUGroupNumber.Add("USEBASICTABLEUNITS", 6);
                    m_dicTagVMAttributeNameUGroupNumber.Add("PARAMDEFAULTVALUE", 6);
                    m_dicTagVMAttributeNameUGroupNumber.Add("PARAMDEFAULTCHARVALUE", 6);
                    m_dicTagVMAttributeNameUGroupNumber.Add("INPUTBEFORECASE1", 6);
                    m_dicTagVMAttributeNameUGroupNumber.Add("INPUTBEFORECASE2", 6);
                    m_dicTagVMAttributeNameUGroupNumber.Add("OUTPUTAFTERCASE1", 6);
                    m_dicTagVMAttributeNameUGroupNumber.Add("OUTPUTAFTERCASE2", 6);
                    m_dicTagVMAttributeNameUGroupNumber.Add("OUTPUTAFTERFULLCASE", 6);

                    //GROUP 7
                    m_dicTagVMAttributeNameUGroupNumber.Add("SCALE", 7);
                    m_dicTagVMAttributeNameUGroupNumber.Add("UPPERPLOTSCALE", 7);
                    m_dicTagVMAttributeNameUGroupNumber.Add("LOWERPLOTSCALE", 7);
                    m_dicTagVMAttributeNameUGroupNumber.Add("TESTVALUE", 7);
                    m_dicTagVMAttributeNameUGroupNumber.Add("TESTVALUESTRING", 7);
                    m_dicTagVMAttributeNameUGroupNumber.Add("TESTVALUESTATUS", 7);
                    m_dicTagVMAttributeNameUGroupNumber.Add("PARAMDATATYPE", 7);
                    m_dicTagVMAttributeNameUGroupNumber.Add("ONBADINPUT", 7);
                    m_dicTagVMAttributeNameUGroupNumber.Add("ONNOLASTGOODVALUE", 7);
                    m_dicTagVMAttributeNameUGroupNumber.Add("INCLUDEFORDCRUN", 7);

                    //GROUP 8
                    foreach (string sRunTimeAttributeName in TagRunTimeAttributeList)
                    {
                        // Group 8 comes from TagRunTimeAttributeList, upper-cased with the current
                        // culture. If a run-time name's upper-case form equals a key added above
                        // or another run-time name, it causes the duplicate-key failure described
                        // at the start of this routine.
                        m_dicTagVMAttributeNameUGroupNumber.Add(sRunTimeAttributeName.ToUpper(), 8);
                    }

                    //GROUP 9
                    m_dicTagVMAttributeNameUGroupNumber.Add("CAPTION", 9);
                    // The group 9 keys are added after the run-time loop, so they are present only
                    // if every run-time name was added without a clash.
                    m_dicTagVMAttributeNameUGroupNumber.Add("DISPLAYUNITS", 9);
                    m_dicTagVMAttributeNameUGroupNumber.Add("OPTLOWLIMIT", 9);
                    m_dicTagVMAttributeNameUGroupNumber.Add("OPTUPPERLIMIT", 9);
                    m_dicTagVMAttributeNameUGroupNumber.Add("USERATTRIBUTE", 9);
                    m_dicTagVMAttributeNameUGroupNumber.Add("TAGFLAGS", 9);
                    m_dicTagVMAttributeNameUGroupNumber.Add("DCSREADIGNORE", 9);
                    m_dicTagVMAttributeNameUGroupNumber.Add("DUMMY3", 9);
                    m_dicTagVMAttributeNameUGroupNumber.Add("FORMULA2", 9);
                    m_dicTagVMAttributeNameUGroupNumber.Add("DUMMY2", 9);
                    m_dicTagVMAttributeNameUGroupNumber.Add("MISCELLANEOUS", 9);
                }
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString != AOLConstants.StringEmpty)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return returnString;
        }

        /// <summary>
        /// Variable counterpart of InitializeTagAttributeGroupNumbers, with the same rule to fill
        /// while empty and the same partial-fill outcome on a duplicate key. All 84 keys are
        /// literals in nine groups, so a complete fill always gives Count 84.
        /// </summary>
        public static string InitializeVarAttributeGroupNumbers()
        {
            string returnString = AOLConstants.StringEmpty;

            try
            {
                if (m_dicVarVMAttributeNameUGroupNumber.Count == 0)
                {
                    //GROUP 1
                    m_dicVarVMAttributeNameUGroupNumber.Add("NAME", 1);
                    // This map is separate from the tag map, so keys shared with it, such as
                    // DESCRIPTION, OVERRIDEVALUE, PHYSICALTYPEDISPLAYNAME and MISCELLANEOUS, can
                    // carry different group numbers. PHYSICALTYPEDISPLAYNAME is in group 1 for
                    // tags but group 9 here.
                    m_dicVarVMAttributeNameUGroupNumber.Add("MID", 1);
                    m_dicVarVMAttributeNameUGroupNumber.Add("MODELNAME", 1);
                    m_dicVarVMAttributeNameUGroupNumber.Add("DESCRIPTION", 1);
                    m_dicVarVMAttributeNameUGroupNumber.Add("VARUNITSTYPE", 1);
                    m_dicVarVMAttributeNameUGroupNumber.Add("VARIABLEUNITS", 1);
                    m_dicVarVMAttributeNameUGroupNumber.Add("UNITSINMODEL", 1);
                    m_dicVarVMAttributeNameUGroupNumber.Add("SOURCETAG", 1);
                    m_dicVarVMAttributeNameUGroupNumber.Add("SOURCETAGTYPE", 1);
                    m_dicVarVMAttributeNameUGroupNumber.Add("ALTSOURCETAG", 1);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CRITICAL", 1);

                    //GROUP 2 -- "Improved Convert" values are not included.
                    m_dicVarVMAttributeNameUGroupNumber.Add("MEASPROCFLAG", 2);
                    // PARAMETERPAIR, SECMEAS and MANIPULATEDPAIR in this group are the same names
                    // that IsVariablePairPrimaryFieldName recognises.
                    m_dicVarVMAttributeNameUGroupNumber.Add("PARAMETERPAIR", 2);
                    m_dicVarVMAttributeNameUGroupNumber.Add("PAIREDTO", 2);
                    m_dicVarVMAttributeNameUGroupNumber.Add("SECMEAS", 2);
                    m_dicVarVMAttributeNameUGroupNumber.Add("ALTERNATETO", 2);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CONTROLLEDPAIR", 2);
                    m_dicVarVMAttributeNameUGroupNumber.Add("MANIPULATEDPAIR", 2);
                    m_dicVarVMAttributeNameUGroupNumber.Add("TARGETTAG", 2);
                    m_dicVarVMAttributeNameUGroupNumber.Add("LOOKAHEADRESULT", 2);

                    //GROUP 3
                    m_dicVarVMAttributeNameUGroupNumber.Add("BADDATAFLAG", 3);
                    m_dicVarVMAttributeNameUGroupNumber.Add("VARIABLETYPE", 3);
                    m_dicVarVMAttributeNameUGroupNumber.Add("DEFAULTVALUE", 3);
                    m_dicVarVMAttributeNameUGroupNumber.Add("DEFAULTCHARVAL", 3);
                    m_dicVarVMAttributeNameUGroupNumber.Add("SPECTYPE", 3);
                    m_dicVarVMAttributeNameUGroupNumber.Add("OVERRIDEVALUE", 3);
                    m_dicVarVMAttributeNameUGroupNumber.Add("OVERRIDEFLAG", 3);
                    m_dicVarVMAttributeNameUGroupNumber.Add("PARAMVALUE", 3);
                    m_dicVarVMAttributeNameUGroupNumber.Add("PARAMFLAG", 3);

                    //GROUP 4
                    m_dicVarVMAttributeNameUGroupNumber.Add("BOUNDSUPPER1TAG", 4);
                    m_dicVarVMAttributeNameUGroupNumber.Add("BOUNDSUPPER2TAG", 4);
                    m_dicVarVMAttributeNameUGroupNumber.Add("BOUNDSLOWER1TAG", 4);
                    m_dicVarVMAttributeNameUGroupNumber.Add("BOUNDSLOWER2TAG", 4);
                    m_dicVarVMAttributeNameUGroupNumber.Add("BOUNDSUPPER1FLAG", 4);
                    m_dicVarVMAttributeNameUGroupNumber.Add("BOUNDSUPPER2FLAG", 4);
                    m_dicVarVMAttributeNameUGroupNumber.Add("BOUNDSLOWER1FLAG", 4);
                    m_dicVarVMAttributeNameUGroupNumber.Add("BOUNDSLOWER2FLAG", 4);

                    //GROUP 5
                    m_dicVarVMAttributeNameUGroupNumber.Add("OPTCASEVALIDITYUPPERLIMIT", 5);
                    m_dicVarVMAttributeNameUGroupNumber.Add("OPTCASEVALIDITYLOWERLIMIT", 5);
                    m_dicVarVMAttributeNameUGroupNumber.Add("STEP", 5);
                    m_dicVarVMAttributeNameUGroupNumber.Add("STEPCASE", 5);
                    m_dicVarVMAttributeNameUGroupNumber.Add("STARTPOSITION", 5);
                    m_dicVarVMAttributeNameUGroupNumber.Add("OPTDV", 5);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CTRLDV1", 5);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CTRLDV2", 5);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CTRLDV3", 5);

                    //GROUP 6
                    m_dicVarVMAttributeNameUGroupNumber.Add("OPTDVFLAG", 6);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CTRLDV1FLAG", 6);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CTRLDV2FLAG", 6);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CTRLDV3FLAG", 6);
                    m_dicVarVMAttributeNameUGroupNumber.Add("ACTIONFOROFFOPTONCTRL", 6);
                    m_dicVarVMAttributeNameUGroupNumber.Add("ACTIONFOROFFOPTOFFCTRL", 6);
                    m_dicVarVMAttributeNameUGroupNumber.Add("RTORESULTSVALUE", 6);
                    m_dicVarVMAttributeNameUGroupNumber.Add("RTORESULTSMOVE", 6);
                    m_dicVarVMAttributeNameUGroupNumber.Add("IMPLEMENTATIONPERIOD", 6);

                    //GROUP 7
                    m_dicVarVMAttributeNameUGroupNumber.Add("IMPLEMENTATIONDELAY", 7);
                    m_dicVarVMAttributeNameUGroupNumber.Add("DMCHIGH", 7);
                    m_dicVarVMAttributeNameUGroupNumber.Add("DMCLOW", 7);
                    m_dicVarVMAttributeNameUGroupNumber.Add("SETPOINT", 7);
                    m_dicVarVMAttributeNameUGroupNumber.Add("DMCHIGHACTIVE", 7);
                    m_dicVarVMAttributeNameUGroupNumber.Add("DMCLOWACTIVE", 7);
                    m_dicVarVMAttributeNameUGroupNumber.Add("SETPOINTCHANGEOPTION", 7);
                    m_dicVarVMAttributeNameUGroupNumber.Add("IMPLEMENTTARGET", 7);
                    m_dicVarVMAttributeNameUGroupNumber.Add("IMPLEMENTMOVE", 7);

                    //GROUP 8
                    m_dicVarVMAttributeNameUGroupNumber.Add("IMPLEMENTFLAG", 8);
                    m_dicVarVMAttributeNameUGroupNumber.Add("OBEYSTEPBOUNDONIMPL", 8);
                    m_dicVarVMAttributeNameUGroupNumber.Add("DMCCRITICAL", 8);
                    m_dicVarVMAttributeNameUGroupNumber.Add("DMCPUPDATEFLAG", 8);
                    m_dicVarVMAttributeNameUGroupNumber.Add("ACTIVECONSTRAINT", 8);
                    m_dicVarVMAttributeNameUGroupNumber.Add("SHADOWPRICE", 8);
                    m_dicVarVMAttributeNameUGroupNumber.Add("FULLCASEOUTTAG", 8);
                    m_dicVarVMAttributeNameUGroupNumber.Add("WEIGHTTAG", 8);

                    //GROUP 9
                    m_dicVarVMAttributeNameUGroupNumber.Add("PHYSICALTYPEDISPLAYNAME", 9);
                    // Group 9 is the largest variable group, with twelve keys.
                    m_dicVarVMAttributeNameUGroupNumber.Add("UNITSTYPEINMODEL", 9);
                    m_dicVarVMAttributeNameUGroupNumber.Add("TESTFROZENVALUES", 9);
                    m_dicVarVMAttributeNameUGroupNumber.Add("OBJECTTYPE", 9);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CTRLLASTRUNTIME1", 9);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CTRLLASTRUNTIME2", 9);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CTRLLASTUPDATETIME1", 9);
                    m_dicVarVMAttributeNameUGroupNumber.Add("CTRLLASTUPDATETIME2", 9);
                    m_dicVarVMAttributeNameUGroupNumber.Add("MISCELLANEOUS", 9);
                    m_dicVarVMAttributeNameUGroupNumber.Add("IDUMMY", 9);
                    m_dicVarVMAttributeNameUGroupNumber.Add("SDUMMY", 9);
                    m_dicVarVMAttributeNameUGroupNumber.Add("VARID", 9);
                }
            }
            catch (Exception e)
            {
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            if (returnString != AOLConstants.StringEmpty)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return returnString;
        }

        /// <summary>
        /// This routine check if dTime is between REAL value limit of  AOL tag(sTableName.sFieldName) and the percentage of the limit is within the limit.
        /// </summary>
        /// <param name="sTableName"></param>
        /// <param name="sFieldName"></param>
        /// <param name="dTime"></param>
        /// <param name="sTimeUnit"></param>
        /// <returns></returns>
        public static string CheckTimeFieldLimits(string sTableName, string sFieldName, double dTime, string sTimeUnit)
        {
            // Returns empty when dTime lies within the field's stored real limits after converting
            // them into sTimeUnit. Otherwise it returns a localized range message, or the limit
            // lookup's own error text, in both cases followed by the Routine line.
            string returnString = AOLConstants.StringEmpty;

            try
            {
                //Get out the values in seconds
                returnString = GetAOLValueLimitsReal(sTableName, sFieldName, out double dMinLimit, out double dMaxLimit);
                // If the limit lookup fails, its error text is kept as the result and no range
                // comparison is made.
                if (returnString == AOLConstants.StringEmpty)
                {
                    //Convert the database seconds to user time time unit
                    double dMinLimitByTargetTimeUnit = AOLTime.SecondsToTargetTimeUnit(dMinLimit, sTimeUnit);
                    // Both ends go through the same conversion, so the comparison happens in the
                    // caller's unit rather than in seconds.
                    double dMaxLimitByTargetTimeUnit = AOLTime.SecondsToTargetTimeUnit(dMaxLimit, sTimeUnit);

                    // Bounds are inclusive, so a dTime equal to either converted limit passes.
                    // Example: with converted limits 1 and 60, a dTime of 0.5 or 61 produces the
                    // message, while 1 and 60 pass. In the message the minimum is formatted with
                    // G6, the maximum with StringUtils.DigitalFormat, and sTimeUnit follows as the
                    // unit name.
                    if (dTime < dMinLimitByTargetTimeUnit || dTime > dMaxLimitByTargetTimeUnit)
                    {
                        //Value must be between {0} and {1} {2}.
                        returnString = string.Format(Resources.ValueMustBeBetweenAnd, dMinLimitByTargetTimeUnit.ToString("G6"), dMaxLimitByTargetTimeUnit.ToString(StringUtils.DigitalFormat), sTimeUnit);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception from the lookup, the conversion or the formatting replaces any text
                // built so far.
                returnString = e.Message + "\r\n" + e.StackTrace;
            }

            // The suffix is added to any non-empty text, so a range message also reaches the
            // caller with the Routine line after it, not only exception text.
            if (returnString != AOLConstants.StringEmpty)
            {
                returnString = returnString + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }

            return returnString;
        }
    }
}
