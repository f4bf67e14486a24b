/*
 * Holds the shared static state of AOLSystemHelper. This includes fixed name lists for retired,
 * obsolete and relocated fields and for script, journal and file tables, and lookup dictionaries
 * for tables, fields, column widths, tree nodes and signals. It also holds, per table, an
 * "initialized" flag and often a short array of timestamp indexes. InitializeVariablesSchema fills
 * the Variables array once by calling GetCfgTimeStampIndex for each Variables key in a fixed
 * order, then sets its flag so later calls do nothing; InitializeXfilesSchema only sets its flag.
 * Both report failure by returning error text rather than throwing. Every member is static, so all
 * callers in the process see and change the same instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using BelneLia.AspenCxs;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System.Windows.Forms;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using System.Collections.Specialized;

namespace WelraRel
{
    public static partial class AOLSystemHelper
    {
        //Begin: Validation Tableau Fields


        public static string InitializeVariablesSchema()
        {
            // An empty string means success; any exception in the body is caught below and turned
            // into text, so callers must test the returned length instead of relying on a throw.
            string strResult = "";
            try
            {
                // The flag is tested first so the 86 lookups run only until one full pass
                // succeeds; after that every call returns an empty string at once.
                if (m_bVariablesSchemaInitialized == false)
                {
                    // Slot positions carry the meaning: the array is public and read by position,
                    // so slot k holds the index returned for the k-th key in this list, and
                    // reordering these lines changes what each slot means.
                    m_arrVariablesCfgTimeStampIndex[0] = GetCfgTimeStampIndex("VARIABLES_NAME");
                    // Each call stores a short from GetCfgTimeStampIndex straight into the array
                    // with no check of its value, so whatever that lookup returns for an unknown
                    // key lands in the slot as is.
                    m_arrVariablesCfgTimeStampIndex[1] = GetCfgTimeStampIndex("VARIABLES_MID");
                    m_arrVariablesCfgTimeStampIndex[2] = GetCfgTimeStampIndex("VARIABLES_DESCRIPTION");
                    m_arrVariablesCfgTimeStampIndex[3] = GetCfgTimeStampIndex("VARIABLES_SOURCETAG");
                    m_arrVariablesCfgTimeStampIndex[4] = GetCfgTimeStampIndex("VARIABLES_SOURCETAGTYPE");
                    m_arrVariablesCfgTimeStampIndex[5] = GetCfgTimeStampIndex("VARIABLES_TARGETTAG");
                    m_arrVariablesCfgTimeStampIndex[6] = GetCfgTimeStampIndex("VARIABLES_LOOKAHEADRESULT");
                    m_arrVariablesCfgTimeStampIndex[7] = GetCfgTimeStampIndex("VARIABLES_BADDATAFLAG");
                    m_arrVariablesCfgTimeStampIndex[8] = GetCfgTimeStampIndex("VARIABLES_CRITICAL");
                    m_arrVariablesCfgTimeStampIndex[9] = GetCfgTimeStampIndex("VARIABLES_TESTFROZENVALUES");
                    m_arrVariablesCfgTimeStampIndex[10] = GetCfgTimeStampIndex("VARIABLES_DEFAULTVALUE");
                    m_arrVariablesCfgTimeStampIndex[11] = GetCfgTimeStampIndex("VARIABLES_DEFAULTCHARVAL");
                    m_arrVariablesCfgTimeStampIndex[12] = GetCfgTimeStampIndex("VARIABLES_VARUNITSTYPE");
                    m_arrVariablesCfgTimeStampIndex[13] = GetCfgTimeStampIndex("VARIABLES_PHYSICALTYPEDISPLAYNAME");
                    m_arrVariablesCfgTimeStampIndex[14] = GetCfgTimeStampIndex("VARIABLES_VARIABLEUNITS");
                    m_arrVariablesCfgTimeStampIndex[15] = GetCfgTimeStampIndex("VARIABLES_UNITSINMODEL");
                    m_arrVariablesCfgTimeStampIndex[16] = GetCfgTimeStampIndex("VARIABLES_UNITSTYPEINMODEL");
                    m_arrVariablesCfgTimeStampIndex[17] = GetCfgTimeStampIndex("VARIABLES_OBJECTTYPE");
                    m_arrVariablesCfgTimeStampIndex[18] = GetCfgTimeStampIndex("VARIABLES_SPECTYPE");
                    m_arrVariablesCfgTimeStampIndex[19] = GetCfgTimeStampIndex("VARIABLES_PARAMETERPAIR");
                    m_arrVariablesCfgTimeStampIndex[20] = GetCfgTimeStampIndex("VARIABLES_PAIREDTO");
                    m_arrVariablesCfgTimeStampIndex[21] = GetCfgTimeStampIndex("VARIABLES_SECMEAS");
                    m_arrVariablesCfgTimeStampIndex[22] = GetCfgTimeStampIndex("VARIABLES_ALTERNATETO");
                    m_arrVariablesCfgTimeStampIndex[23] = GetCfgTimeStampIndex("VARIABLES_OVERRIDEVALUE");
                    m_arrVariablesCfgTimeStampIndex[24] = GetCfgTimeStampIndex("VARIABLES_OVERRIDEFLAG");
                    m_arrVariablesCfgTimeStampIndex[25] = GetCfgTimeStampIndex("VARIABLES_PARAMVALUE");
                    m_arrVariablesCfgTimeStampIndex[26] = GetCfgTimeStampIndex("VARIABLES_PARAMFLAG");
                    // Slots 27 to 34 run as four bound tags (upper 1, upper 2, lower 1, lower 2)
                    // followed by the four matching flags in the same order.
                    m_arrVariablesCfgTimeStampIndex[27] = GetCfgTimeStampIndex("VARIABLES_BOUNDSUPPER1TAG");
                    m_arrVariablesCfgTimeStampIndex[28] = GetCfgTimeStampIndex("VARIABLES_BOUNDSUPPER2TAG");
                    m_arrVariablesCfgTimeStampIndex[29] = GetCfgTimeStampIndex("VARIABLES_BOUNDSLOWER1TAG");
                    m_arrVariablesCfgTimeStampIndex[30] = GetCfgTimeStampIndex("VARIABLES_BOUNDSLOWER2TAG");
                    m_arrVariablesCfgTimeStampIndex[31] = GetCfgTimeStampIndex("VARIABLES_BOUNDSUPPER1FLAG");
                    m_arrVariablesCfgTimeStampIndex[32] = GetCfgTimeStampIndex("VARIABLES_BOUNDSUPPER2FLAG");
                    m_arrVariablesCfgTimeStampIndex[33] = GetCfgTimeStampIndex("VARIABLES_BOUNDSLOWER1FLAG");
                    m_arrVariablesCfgTimeStampIndex[34] = GetCfgTimeStampIndex("VARIABLES_BOUNDSLOWER2FLAG");
                    m_arrVariablesCfgTimeStampIndex[35] = GetCfgTimeStampIndex("VARIABLES_OPTCASEVALIDITYUPPERLIMIT");
                    m_arrVariablesCfgTimeStampIndex[36] = GetCfgTimeStampIndex("VARIABLES_OPTCASEVALIDITYLOWERLIMIT");
                    m_arrVariablesCfgTimeStampIndex[37] = GetCfgTimeStampIndex("VARIABLES_STEP");
                    m_arrVariablesCfgTimeStampIndex[38] = GetCfgTimeStampIndex("VARIABLES_STEPCASE");
                    m_arrVariablesCfgTimeStampIndex[39] = GetCfgTimeStampIndex("VARIABLES_STARTPOSITION");
                    // Slots 40 to 47 follow the same pattern: four value keys, then their four
                    // flag keys in matching order.
                    m_arrVariablesCfgTimeStampIndex[40] = GetCfgTimeStampIndex("VARIABLES_OPTDV");
                    m_arrVariablesCfgTimeStampIndex[41] = GetCfgTimeStampIndex("VARIABLES_CTRLDV1");
                    m_arrVariablesCfgTimeStampIndex[42] = GetCfgTimeStampIndex("VARIABLES_CTRLDV2");
                    m_arrVariablesCfgTimeStampIndex[43] = GetCfgTimeStampIndex("VARIABLES_CTRLDV3");
                    m_arrVariablesCfgTimeStampIndex[44] = GetCfgTimeStampIndex("VARIABLES_OPTDVFLAG");
                    m_arrVariablesCfgTimeStampIndex[45] = GetCfgTimeStampIndex("VARIABLES_CTRLDV1FLAG");
                    m_arrVariablesCfgTimeStampIndex[46] = GetCfgTimeStampIndex("VARIABLES_CTRLDV2FLAG");
                    m_arrVariablesCfgTimeStampIndex[47] = GetCfgTimeStampIndex("VARIABLES_CTRLDV3FLAG");
                    m_arrVariablesCfgTimeStampIndex[48] = GetCfgTimeStampIndex("VARIABLES_ACTIONFOROFFOPTONCTRL");
                    m_arrVariablesCfgTimeStampIndex[49] = GetCfgTimeStampIndex("VARIABLES_ACTIONFOROFFOPTOFFCTRL");
                    m_arrVariablesCfgTimeStampIndex[50] = GetCfgTimeStampIndex("VARIABLES_CONTROLLEDPAIR");
                    m_arrVariablesCfgTimeStampIndex[51] = GetCfgTimeStampIndex("VARIABLES_MANIPULATEDPAIR");
                    m_arrVariablesCfgTimeStampIndex[52] = GetCfgTimeStampIndex("VARIABLES_RTORESULTSVALUE");
                    m_arrVariablesCfgTimeStampIndex[53] = GetCfgTimeStampIndex("VARIABLES_RTORESULTSMOVE");
                    m_arrVariablesCfgTimeStampIndex[54] = GetCfgTimeStampIndex("VARIABLES_IMPLEMENTATIONPERIOD");
                    m_arrVariablesCfgTimeStampIndex[55] = GetCfgTimeStampIndex("VARIABLES_IMPLEMENTATIONDELAY");
                    // Slots 56 to 60 put the two active keys after SETPOINT rather than beside
                    // their own high and low values, so slot numbers cannot be worked out from the
                    // key pairs.
                    m_arrVariablesCfgTimeStampIndex[56] = GetCfgTimeStampIndex("VARIABLES_DMCHIGH");
                    m_arrVariablesCfgTimeStampIndex[57] = GetCfgTimeStampIndex("VARIABLES_DMCLOW");
                    m_arrVariablesCfgTimeStampIndex[58] = GetCfgTimeStampIndex("VARIABLES_SETPOINT");
                    m_arrVariablesCfgTimeStampIndex[59] = GetCfgTimeStampIndex("VARIABLES_DMCHIGHACTIVE");
                    m_arrVariablesCfgTimeStampIndex[60] = GetCfgTimeStampIndex("VARIABLES_DMCLOWACTIVE");
                    m_arrVariablesCfgTimeStampIndex[61] = GetCfgTimeStampIndex("VARIABLES_SETPOINTCHANGEOPTION");
                    m_arrVariablesCfgTimeStampIndex[62] = GetCfgTimeStampIndex("VARIABLES_IMPLEMENTTARGET");
                    m_arrVariablesCfgTimeStampIndex[63] = GetCfgTimeStampIndex("VARIABLES_IMPLEMENTMOVE");
                    m_arrVariablesCfgTimeStampIndex[64] = GetCfgTimeStampIndex("VARIABLES_IMPLEMENTFLAG");
                    m_arrVariablesCfgTimeStampIndex[65] = GetCfgTimeStampIndex("VARIABLES_OBEYSTEPBOUNDONIMPL");
                    m_arrVariablesCfgTimeStampIndex[66] = GetCfgTimeStampIndex("VARIABLES_DMCCRITICAL");
                    // Slots 67 to 70 are the two run times and then the two update times, each
                    // numbered 1 and 2.
                    m_arrVariablesCfgTimeStampIndex[67] = GetCfgTimeStampIndex("VARIABLES_CTRLLASTRUNTIME1");
                    m_arrVariablesCfgTimeStampIndex[68] = GetCfgTimeStampIndex("VARIABLES_CTRLLASTRUNTIME2");
                    m_arrVariablesCfgTimeStampIndex[69] = GetCfgTimeStampIndex("VARIABLES_CTRLLASTUPDATETIME1");
                    m_arrVariablesCfgTimeStampIndex[70] = GetCfgTimeStampIndex("VARIABLES_CTRLLASTUPDATETIME2");
                    m_arrVariablesCfgTimeStampIndex[71] = GetCfgTimeStampIndex("VARIABLES_DMCPUPDATEFLAG");
                    m_arrVariablesCfgTimeStampIndex[72] = GetCfgTimeStampIndex("VARIABLES_ACTIVECONSTRAINT");
                    m_arrVariablesCfgTimeStampIndex[73] = GetCfgTimeStampIndex("VARIABLES_SHADOWPRICE");
                    m_arrVariablesCfgTimeStampIndex[74] = GetCfgTimeStampIndex("VARIABLES_MEASPROCFLAG");
                    m_arrVariablesCfgTimeStampIndex[75] = GetCfgTimeStampIndex("VARIABLES_FULLCASEOUTTAG");
                    m_arrVariablesCfgTimeStampIndex[76] = GetCfgTimeStampIndex("VARIABLES_ALTSOURCETAG");
                    m_arrVariablesCfgTimeStampIndex[77] = GetCfgTimeStampIndex("VARIABLES_VARIABLETYPE");
                    m_arrVariablesCfgTimeStampIndex[78] = GetCfgTimeStampIndex("VARIABLES_XID");
                    m_arrVariablesCfgTimeStampIndex[79] = GetCfgTimeStampIndex("VARIABLES_WEIGHTTAG");
                    m_arrVariablesCfgTimeStampIndex[80] = GetCfgTimeStampIndex("VARIABLES_MISCELLANEOUS");
                    // These keys are looked up like any other, so they occupy slots 81 and 82 and
                    // keep every later slot number fixed.
                    m_arrVariablesCfgTimeStampIndex[81] = GetCfgTimeStampIndex("VARIABLES_IDUMMY");
                    m_arrVariablesCfgTimeStampIndex[82] = GetCfgTimeStampIndex("VARIABLES_SDUMMY");
                    m_arrVariablesCfgTimeStampIndex[83] = GetCfgTimeStampIndex("VARIABLES_VARID");
                    // The last two keys start with VARIABLE_ rather than VARIABLES_ and must be
                    // passed exactly as written. They fill slots 84 and 85, the final two of the
                    // 86 declared with the array.
                    m_arrVariablesCfgTimeStampIndex[84] = GetCfgTimeStampIndex("VARIABLE_ADDED");
                    m_arrVariablesCfgTimeStampIndex[85] = GetCfgTimeStampIndex("VARIABLE_DELETED");
                    // The flag is set only after every slot is written. If a lookup throws
                    // partway, the flag stays false, the earlier slots keep their new values, and
                    // the next call repeats all 86 lookups from slot 0. Adding a key past slot 85
                    // without enlarging the array throws IndexOutOfRangeException here, which
                    // becomes an error string.
                    m_bVariablesSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                // The error text is the exception message, a CRLF, then the stack trace; nothing
                // is rethrown, so the flag is left false.
                strResult = ex.Message + "\r\n" + ex.StackTrace;
            }
            // The routine suffix is added only on failure, so a successful call still returns
            // exactly an empty string.
            if (strResult.Length > 0)
            {
                // GetCurrentMethod runs inside this method. ReflectedType.Name yields the class
                // name and ToString yields the signature with its return type, so the suffix reads
                // like "Routine=AOLSystemHelper.System.String InitializeVariablesSchema()".
                strResult += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // The return is the only error channel, since the method neither logs nor throws.
            return strResult;
        }

        //End: Validation Tableau Fields

        //Begin: FormAnalytics Tables Fields

        public static string InitializeXfilesSchema()
        {
            // Same return convention as InitializeVariablesSchema: empty on success, message plus
            // stack trace plus routine name on failure.
            string strResult = "";
            try
            {
                // No timestamp indexes are looked up for this table and no index array is declared
                // for it; the call only records that initialization happened.
                if (m_bXfilesSchemaInitialized == false)
                {
                    // Once set, the flag stays true for the life of the process, since this file
                    // never clears it.
                    m_bXfilesSchemaInitialized = true;
                }
            }
            catch (Exception ex)
            {
                // The try body only reads and writes a bool, but the same catch shape keeps the
                // return convention identical to the other initializers.
                strResult = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (strResult.Length > 0)
            {
                // The same routine suffix as above, naming this method instead.
                strResult += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // Returns an empty string on every path that reaches the flag.
            return strResult;
        }

        //End: FormAnalytics Tables Fields
        public static List<string> m_lstSignalRetiredForV12 = new List<string>() { "SigApoWatchDog", "SigSSWatchDog", "SigLastRun", "SigLastSUC", "SigRestart", "SigRmpOutWatchDog", "SigOnlWatchDog", "SigInvHist" };

        /// <summary>
        /// A List&lt;string&gt; compares entries with case-sensitive ordinal equality on Contains,
        /// so a name checked against these mixed-case entries must match their case exactly.
        /// </summary>
        public static List<string> m_lstObsoleteFieldInSetup = new List<string>() { "SSWatchDogReset", "WatchDogFreq", "WatchDogOffset", "Case1TimeOut", "Case2TimeOut", "WdgKillTimeOut", "Case1SolMode", "Case2SolMode", "FullCaseFlag", "EOInitType", "TagRepLength", "TagRepStartChar", "VarRepLength", "RestInitSpecs", "OptProcPri", "SSProcPri", "WDGProcPri", "ReadableReport", "ProcessPriority" };

        /// <summary>
        /// These names are in mixed case, like the obsolete list above, and a public List can be
        /// changed by any caller, which affects every later reader in the process.
        /// </summary>
        public static List<string> m_lstFieldMovedFromSetupToModels = new List<string>() { "ScrVarList", "ScrInit", "ScrResetBaseSpec", "ScrEndCycle", "Case1Command", "Case2Command", "FullCaseCommand", "EndCycleCommand", "UpdateOnlineCmd", "UpdateOnlineFiles", "JournalLevel", "JouInit", "DisableReplayJou", "XFileBaseRefWrf", "ReadSuppInput", "RampTimeOut", "SolutionLineout", "RampOffset", "RampDelay", "NonRampWait", "RmpOutReset", "ImplBoundsHonored", "ExtTargetType", "DefLoopStart", "ImplSPFromStart", "ResRampPVCals", "ZeroStepBound", "MsgFlagParamName", "MsgTextParamName", "OnlOutReset", "FailWaitTime", "StartCycDataSource", "FailIfInactiveSpecGroups", "WaitOtherPlant", "NonRampVarBoundsGVC" };

        /// <summary>
        /// Each of these four table names has a list of its own entry names declared just below, in
        /// the same order: case scripts, read-sup scripts, journals, then x-files.
        /// </summary>
        public static List<string> m_lstCJRXTable = new List<string>() { "CaseScripts", "ReadSupScripts", "Journals", "XFiles" };

        /// <summary>
        /// Six case script names, in the order listed; position in the list is the only ordering
        /// given here.
        /// </summary>
        public static List<string> m_lstCaseScriptName = new List<string>() { "PreSetup", "Setup", "PreVC", "PostPlantData", "PostSolution", "Failure" };

        /// <summary>
        /// Three read-sup script names for the ReadSupScripts entry above.
        /// </summary>
        public static List<string> m_lstReadSupScriptName = new List<string>() { "ParamRead", "Read", "VCRead" };

        /// <summary>
        /// Five journal names for the Journals entry above.
        /// </summary>
        public static List<string> m_lstJournalName = new List<string>() { "Journal", "PlantDataJournal", "ParamJournal", "VCJournal", "ReplayJournal" };

        /// <summary>
        /// Four x-file names for the XFiles entry above.
        /// </summary>
        public static List<string> m_lstXFileName = new List<string>() { "DCS", "VC", "Input", "Result" };

        #region AOL Schema and object creation

        /// <summary>
        /// This is keyed by upper-case table name with the default ordinal comparer, so keys are
        /// case-sensitive. It starts empty and is filled by InitializeSchema.
        /// </summary>
        public static Dictionary<string, AOLTableInfo> dicAOLTableInfo = new Dictionary<string, AOLTableInfo>();
        //Begin: want to move to .dll from the main application to faster the loading time
        private static Dictionary<string, AOLMappingTagsInfo> dicAOLImportExcelTagsInfo = InitializeImportExcelTagsSchema();
        /// <summary>
        /// Like the import dictionary above, this is built by calling its initializer when the
        /// class is first initialized, not on first use of the field. An exception in either
        /// initializer surfaces as TypeInitializationException and leaves the whole class unusable
        /// for the process.
        /// </summary>
        private static Dictionary<string, AOLMappingTagsInfo> dicAOLExportExcelTagsInfo = InitializeExportExcelTagsSchema();
        /// <summary>
        /// It starts empty and uses the default comparer, so its keys are case-sensitive.
        /// </summary>
        private static Dictionary<string, short> dicAOLDataType = new Dictionary<string, short>();
        /// <summary>
        /// It starts empty with case-sensitive keys, like the data-type map above.
        /// </summary>
        private static Dictionary<string, string> dicAOLPrompt = new Dictionary<string, string>();

        #endregion AOL Schema and object creation

        #region table-field metadata access

        /// <summary>
        /// Both lists start empty here; anything that reads them before they are filled sees zero
        /// entries, not null.
        /// </summary>
        private static List<string> m_TablesWithSingleTimestamp = new List<string>();
        private static List<string> m_OrderFieldNamesForTablesWithSingleTimestamp = new List<string>();
        /// <summary>
        /// It starts empty and is keyed case-sensitively, so a name must match the stored case
        /// exactly to be found.
        /// </summary>
        private static Dictionary<string, short> dicCfgTimeStampIndex = new Dictionary<string, short>();
        /// <summary>
        /// Null until assigned, so indexing it before allocation throws NullReferenceException.
        /// </summary>
        private static double[] m_arrCfgTimeStamp = null;
        /// <summary>
        /// Null until assigned, like the array above.
        /// </summary>
        private static double[] m_arrCfgClientTimeStamp = null;


        /// <summary>
        /// Unlike the per-table arrays below, this one is paired with no flag in this file, and its
        /// 22 slots start at zero until written.
        /// </summary>
        public static short[] m_arrCfgTimeStampIndexForTablesWithSingleTimestamp = new short[22];

        #endregion table-field metadata access

        #region Multi-Threading

        #endregion Multi-Thread periodic check to make sure we are not idle


        #region Column width

        /// <summary>
        /// This caches column widths by name. It is empty until widths are recorded, so a lookup
        /// can miss. Keys match without regard to case: they are added in mixed case and looked up
        /// upper-cased.
        /// </summary>
        private static Dictionary<string, int> dicColumnWidth = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        #endregion Column width

        #region treeview logic

        /// <summary>
        /// Null rather than empty until built, so readers must test for null before enumerating.
        /// </summary>
        public static List<AOLTreeviewNode> AOLTreeviewNodeList = null;
        /// <summary>
        /// Null until built.
        /// </summary>
        public static Dictionary<string, string> m_dicModelWiseSigNameUDefTagName = null;
        /// <summary>
        /// Null until built.
        /// </summary>
        public static Dictionary<string, string> m_dicProjectWiseSigNameUDefTagName = null;
        /// <summary>
        /// Null until built.
        /// </summary>
        public static List<SignalDef> AOLSignalInDBList = null;
        /// <summary>
        /// A NameValueCollection can hold several values under one key, and by default it compares
        /// keys without regard to case, unlike the dictionaries around it.
        /// </summary>
        public static NameValueCollection m_nvcSigNameWithStatID = null;
        /// <summary>
        /// These two private dictionaries start as null, not empty.
        /// </summary>
        private static Dictionary<string, string> m_dicTablesForDumpDCRunInput = null;
        private static Dictionary<string, string> m_dicTablesForDumpModelRunInput = null;

        /// <summary>
        ///  Dont include "Item2" in this list as it is also part of TagUnitsCondDisp->DisplayPrecision which is added separately with specific name
        /// </summary>
        public static List<string> TagRunTimeAttributeList = new List<string> { "Value", "Quality", "AvgVal", "AvgQual", "SSDev", "SSIndicator", "SSQual", "CharVal" };

        #endregion treeview logic

        #region AOLBulk


        #region Sorting in translation key order rather than ASCII order

        /// <summary>
        /// It starts empty, with case-sensitive keys, and maps each key to a short order number
        /// used for sorting.
        /// </summary>
        private static Dictionary<string, short> dicOrderIndex = new Dictionary<string, short>();

        #endregion Sorting in translation key order rather than ASCII order

        #endregion AOLBulk

        #region HYSYS

        /// <summary>
        /// Null until built, so a lookup made before that throws NullReferenceException.
        /// </summary>
        private static Dictionary<string, AOLObjectTypeEnum> m_dicHYSYSObjectType = null;

        #endregion HYSYS

        #region Exclude certain nodes from building models

        /// <summary>
        /// Null until built, like the HYSYS object-type map above.
        /// </summary>
        private static Dictionary<string, string> m_dicNodeToExclude = null;

        #endregion Exclude certain nodes from building models


        #region Fields for transfer from text tables to CFG tables


        #region Project and PathInfo2 tableau run performance improvement

        /// <summary>
        /// Null until built, whereas the string just below starts as an empty string.
        /// </summary>
        private static List<string> m_lstTagFieldInModelsTable = null;
        /// <summary>
        /// It starts as string.Empty, so code that concatenates it gets nothing rather than a null
        /// error.
        /// </summary>
        private static string m_FieldsInModelsTableForTransferFromTextTableToCFGTable = string.Empty;
        #endregion Project and PathInfo2 tableau run performance improvement

        /// <summary>
        /// It starts as string.Empty, like the Models-table string above.
        /// </summary>
        private static string m_FieldsInSetupTableForTransferFromTextTableToCFGTable = string.Empty;

        #endregion Fields for transfer from text tables to CFG tables

        #region TXT Schema Details for Import/Export

        #endregion TXT Schema Details for Import/Export

        #region Update Error Description on import


        /// <summary>
        /// The outer and inner dictionaries both use the default comparer, so table and field keys
        /// are case-sensitive. Inner dictionaries must be created before fields are added under a
        /// new table key.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> m_dicExcludedFieldsForToTextTableDuringExport = new Dictionary<string, Dictionary<string, string>>();


        #endregion Update Error Description on import
        /// <summary>
        /// to identify duplicate physical type name that are differ in type id, error should be raised while im/exporting V11.5-V12.0 format
        /// </summary>
        public static HashSet<string> m_hsRedundantPhysicalTypeNamesWithDifferentTypeID = new HashSet<string>();
        /// <summary>
        /// v11.5-v12.0 import/export check. If variable pair is assigned primary variable pair field but null in the IDMID fields then it is considered to be as invalid variable pair
        /// </summary>
        public static HashSet<string> m_hsVariablePairPrimaryFieldNameU = new HashSet<string>();
        /// <summary>
        /// This is a public mutable short, not a constant, so any caller can change the value of 36
        /// seen by all other code in the process.
        /// </summary>
        public static short m_NumberOfKeysForVTLink = 36;
        /// <summary>
        /// It starts empty with case-sensitive keys, so entries and lookups must use the same case.
        /// </summary>
        public static Dictionary<string, short> m_dicTagVMAttributeNameUGroupNumber = new Dictionary<string, short>();
        /// <summary>
        /// It starts empty with case-sensitive keys, like the Tag map above.
        /// </summary>
        public static Dictionary<string, short> m_dicVarVMAttributeNameUGroupNumber = new Dictionary<string, short>();
        /// <summary>
        /// A HashSet with the default comparer is case-sensitive, and adding a name already present
        /// leaves the set unchanged.
        /// </summary>
        public static HashSet<string> m_hsVariablesReadOnlyFieldNameU = new HashSet<string>();


        #region Export: Do not Export specific fields to AOL v12.0 text tables


        #endregion Export: Do not Export specific fields to AOL v12.0 text tables

        #region Field Information

        /// <summary>
        /// This is keyed by TABLE_FIELD in upper case (StringUtils.GetKey), with case-sensitive
        /// matching. It is shared by all callers and filled by InitializeSchema.
        /// </summary>
        public static Dictionary<string, AOLFieldInfo> dicAOLFieldInfo = new Dictionary<string, AOLFieldInfo>();


        #endregion Field Information

        #region BadDataSlices table

        /// <summary>
        /// Each table region pairs a private once-only flag with, where present, a public index
        /// array whose length fixes how many slots its initializer may write.
        /// </summary>
        private static bool m_bBadDataSlicesSchemaInitialized = false;
        /// <summary>
        /// Nine slots, all zero until filled.
        /// </summary>
        public static short[] m_arrBadDataSlicesCfgTimeStampIndex = new short[9];
        #endregion BadDataSlices table

        #region BadDataSliceTags table

        /// <summary>
        /// Same flag and array pairing as BadDataSlices.
        /// </summary>
        private static bool m_bBadDataSliceTagsSchemaInitialized = false;
        /// <summary>
        /// Seven slots, all zero until filled.
        /// </summary>
        public static short[] m_arrBadDataSliceTagsCfgTimeStampIndex = new short[7];
        #endregion BadDataSliceTags table

        #region ButtonCondDisp table

        /// <summary>
        /// This table and several below have only a flag and no index array, like Xfiles.
        /// </summary>
        private static bool m_bButtonCondDispSchemaInitialized = false;

        #endregion ButtonCondDisp table

        #region ButtonDisplay table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bButtonDisplaySchemaInitialized = false;
        #endregion ButtonDisplay table

        #region ButtonModel table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bButtonModelSchemaInitialized = false;
        #endregion ButtonModel table

        #region CaseScripts table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bCaseScriptsSchemaInitialized = false;
        #endregion CaseScripts table

        #region CleanupSpecs table

        /// <summary>
        /// The flag starts false and the array has 8 slots.
        /// </summary>
        private static bool m_bCleanupSpecsSchemaInitialized = false;
        /// <summary>
        /// Eight slots, all zero until filled.
        /// </summary>
        public static short[] m_arrCleanupSpecsCfgTimeStampIndex = new short[8];
        #endregion CleanupSpecs table

        #region DCRuns table

        private static bool m_bDCRunsSchemaInitialized = false;
        /// <summary>
        /// Twenty-eight slots, all zero until filled.
        /// </summary>
        public static short[] m_arrDCRunsCfgTimeStampIndex = new short[28];
        #endregion DCRuns table

        #region Forms table

        private static bool m_bFormsSchemaInitialized = false;
        /// <summary>
        /// Eleven slots, all zero until filled.
        /// </summary>
        public static short[] m_arrFormsCfgTimeStampIndex = new short[11];
        #endregion Forms table

        #region GridColumn table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bGridColumnSchemaInitialized = false;
        #endregion GridColumn table

        #region GridCondDisp table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bGridCondDispSchemaInitialized = false;
        #endregion GridCondDisp table

        #region GridDisplay table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bGridDisplaySchemaInitialized = false;
        #endregion GridDisplay table

        #region GridRow table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bGridRowSchemaInitialized = false;
        #endregion GridRow table

        #region ImageCondDisp table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bImageCondDispSchemaInitialized = false;
        #endregion ImageCondDisp table

        #region ImageDisplay table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bImageDisplaySchemaInitialized = false;
        #endregion ImageDisplay table

        #region Journals table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bJournalsSchemaInitialized = false;
        #endregion Journals table

        #region LabelCondDisp table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bLabelCondDispSchemaInitialized = false;
        #endregion LabelCondDisp table

        #region LabelDisplay table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bLabelDisplaySchemaInitialized = false;
        #endregion LabelDisplay table

        #region ModelRunInputs table

        private static bool m_bModelRunInputsSchemaInitialized = false;
        /// <summary>
        /// Four slots, the smallest index array in this file.
        /// </summary>
        public static short[] m_arrModelRunInputsCfgTimeStampIndex = new short[4];
        #endregion ModelRunInputs table

        #region Models table

        private static bool m_bModelsSchemaInitialized = false;
        /// <summary>
        /// 105 slots, the largest index array declared here; an initializer writing slot 105 or
        /// beyond would throw.
        /// </summary>
        public static short[] m_arrModelsCfgTimeStampIndex = new short[105];
        #endregion Models table

        #region NNLayers table

        private static bool m_bNNLayersSchemaInitialized = false;
        /// <summary>
        /// Nine slots, all zero until filled.
        /// </summary>
        public static short[] m_arrNNLayersCfgTimeStampIndex = new short[9];
        #endregion NNLayers table

        #region PatternMatchs table

        private static bool m_bPatternMatchsSchemaInitialized = false;
        /// <summary>
        /// Fifteen slots, all zero until filled.
        /// </summary>
        public static short[] m_arrPatternMatchsCfgTimeStampIndex = new short[15];
        #endregion PatternMatchs table

        #region Patterns table

        private static bool m_bPatternsSchemaInitialized = false;
        /// <summary>
        /// Eight slots, all zero until filled.
        /// </summary>
        public static short[] m_arrPatternsCfgTimeStampIndex = new short[8];
        #endregion Patterns table

        #region PatternTags table

        private static bool m_bPatternTagsSchemaInitialized = false;
        /// <summary>
        /// Twenty slots, all zero until filled.
        /// </summary>
        public static short[] m_arrPatternTagsCfgTimeStampIndex = new short[20];
        #endregion PatternTags table

        #region ReadSupScripts table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bReadSupScriptsSchemaInitialized = false;
        #endregion ReadSupScripts table

        #region ResultSets table

        private static bool m_bResultSetsSchemaInitialized = false;
        /// <summary>
        /// Eighteen slots, all zero until filled.
        /// </summary>
        public static short[] m_arrResultSetsCfgTimeStampIndex = new short[18];
        #endregion ResultSets table

        #region ResultsPlots table

        private static bool m_bResultsPlotsSchemaInitialized = false;
        /// <summary>
        /// Sixteen slots, all zero until filled.
        /// </summary>
        public static short[] m_arrResultsPlotsCfgTimeStampIndex = new short[16];
        #endregion ResultsPlots table

        #region RunSequences table

        private static bool m_bRunSequencesSchemaInitialized = false;
        /// <summary>
        /// Nine slots, all zero until filled.
        /// </summary>
        public static short[] m_arrRunSequencesCfgTimeStampIndex = new short[9];
        #endregion RunSequences table

        #region Sections table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bSectionsSchemaInitialized = false;
        #endregion Sections table

        #region Setup table

        private static bool m_bSetupSchemaInitialized = false;
        /// <summary>
        /// Seventy slots, all zero until filled.
        /// </summary>
        public static short[] m_arrSetupCfgTimeStampIndex = new short[70];
        #endregion Setup table

        #region SigTIDMIDs table

        private static bool m_bSigTIDMIDsSchemaInitialized = false;
        /// <summary>
        /// Seven slots, all zero until filled.
        /// </summary>
        public static short[] m_arrSigTIDMIDsCfgTimeStampIndex = new short[7];
        #endregion SigTIDMIDs table

        #region SigTIDs table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bSigTIDsSchemaInitialized = false;
        #endregion SigTIDs table

        #region Snapshots table

        private static bool m_bSnapshotsSchemaInitialized = false;
        /// <summary>
        /// Ten slots, all zero until filled.
        /// </summary>
        public static short[] m_arrSnapshotsCfgTimeStampIndex = new short[10];
        #endregion Snapshots table

        #region TagDisplay table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bTagDisplaySchemaInitialized = false;
        #endregion TagDisplay table

        #region TagLabelCondDisp table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bTagLabelCondDispSchemaInitialized = false;
        #endregion TagLabelCondDisp table

        #region Tags table

        private static bool m_bTagsSchemaInitialized = false;
        /// <summary>
        /// Eighty slots, all zero until filled.
        /// </summary>
        public static short[] m_arrTagsCfgTimeStampIndex = new short[80];
        #endregion Tags table

        #region TagUnitsCondDisp table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bTagUnitsCondDispSchemaInitialized = false;
        #endregion TagUnitsCondDisp table

        #region TagValueCondDisp table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bTagValueCondDispSchemaInitialized = false;
        #endregion TagValueCondDisp table

        #region TrainedVars table

        private static bool m_bTrainedVarsSchemaInitialized = false;
        /// <summary>
        /// Fourteen slots, all zero until filled.
        /// </summary>
        public static short[] m_arrTrainedVarsCfgTimeStampIndex = new short[14];
        #endregion TrainedVars table

        #region TrainingObjects table

        private static bool m_bTrainingObjectsSchemaInitialized = false;
        /// <summary>
        /// Forty slots, all zero until filled.
        /// </summary>
        public static short[] m_arrTrainingObjectsCfgTimeStampIndex = new short[40];
        #endregion TrainingObjects table

        #region TrainingObjTags table

        private static bool m_bTrainingObjTagsSchemaInitialized = false;
        /// <summary>
        /// Sixteen slots, all zero until filled.
        /// </summary>
        public static short[] m_arrTrainingObjTagsCfgTimeStampIndex = new short[16];
        #endregion TrainingObjTags table

        #region TrainingResults table

        private static bool m_bTrainingResultsSchemaInitialized = false;
        /// <summary>
        /// Ten slots, all zero until filled.
        /// </summary>
        public static short[] m_arrTrainingResultsCfgTimeStampIndex = new short[10];
        #endregion TrainingResults table

        #region Units table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bUnitsSchemaInitialized = false;
        #endregion Units table

        #region UnitsTypes table

        /// <summary>
        /// Flag only.
        /// </summary>
        private static bool m_bUnitsTypesSchemaInitialized = false;
        #endregion UnitsTypes table

        #region Variables table

        /// <summary>
        /// Read and set only by InitializeVariablesSchema above; it is false until a pass writes
        /// all 86 slots without an exception.
        /// </summary>
        private static bool m_bVariablesSchemaInitialized = false;
        /// <summary>
        /// The length 86 matches the writes to slots 0 through 85 in InitializeVariablesSchema; the
        /// two must change together. Until that method succeeds, every slot holds the default short
        /// value 0.
        /// </summary>
        public static short[] m_arrVariablesCfgTimeStampIndex = new short[86];

        #endregion Variables table

        #region xfiles table

        /// <summary>
        /// Set by InitializeXfilesSchema on its first call; this table has no index array.
        /// </summary>
        private static bool m_bXfilesSchemaInitialized = false;
        #endregion xfiles table
    }
}
