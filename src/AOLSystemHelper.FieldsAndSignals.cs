/*
 * Static helpers that build and cache shared tables: field-name lists for grid views, a set of
 * read-only variable field names, the signal definitions with their default tags, and the
 * navigation tree nodes. Each method reports failure by returning a string instead of throwing. On
 * failure the string holds the exception message and stack trace, followed by a "Routine=" line
 * naming the class and method. On success it is empty. Three of the Initialize methods fill static
 * members once and return early on later calls, guarded either by a non-null list or by a
 * non-empty set. AddFieldNameList hands its results back through out and ref parameters: it clears
 * the caller's data lists but adds to the caller's filter dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Specialized;

namespace WelraRel
{
    #region AOLSystemHelper class

    static public partial class AOLSystemHelper
    {

        //============================================================================
        /// <summary>
        /// This function checks if a user entered value.
        /// </summary>
        //============================================================================
        public static string CheckIsUserEnteredByFeildName(string sTableNameU, string fieldname, double value1, out bool userEntered)
        {
            // Defaults to true so that any failure, a non-integer/double type, or a missing default
            // all report the value as user entered.
            userEntered = true;
            Int16 aolDataType;
            string ret = "";
            try
            {
                AOLSystemHelper.GetAOLDataType(sTableNameU, fieldname.ToUpper(), out aolDataType);
                // Only integer and double typed fields are compared against their default; every
                // other type is treated as user entered.
                if (aolDataType == (short)AOLDataTypeEnum.AOL_INTEGER || aolDataType == (short)AOLDataTypeEnum.AOL_DOUBLE)
                {
                    object fieldValue = null;
                    AOLSystemHelper.GetFldDefault(sTableNameU, fieldname, out fieldValue);
                    // The default is read as an object and unboxed to double, and the comparison
                    // is exact, so only a value identical to the default clears userEntered. For
                    // example, a default of 0.0 with value1 0.0 gives false, while value1
                    // 0.0000001 stays true. A null default leaves userEntered true. If the default
                    // is not a boxed double, the unboxing cast throws, the catch fills ret, and
                    // userEntered stays true.
                    if ((fieldValue != null) && ((double)(fieldValue) == value1))
                    {
                        userEntered = false;
                    }
                }
            }
            catch (System.Exception ee)
            {
                // Exceptions become the returned text rather than being rethrown, so callers must
                // test the result for a non-empty string. Because userEntered is only cleared
                // after a successful comparison, it is still true here.
                ret = ee.Message + "\r\n" + ee.StackTrace;
            }
            // The routine suffix is added only when an error was recorded, so a successful call
            // returns exactly the empty string.
            if (ret.Length > 0) ret = ret + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return ret;
        }

        //============================================================================
        /// <summary>
        /// This function supplements the given filed name list.
        /// </summary>
        //============================================================================
        public static string AddFieldNameList(List<string> lstFieldName, HashSet<string> hsUOMFieldName, TableViewTypeEnum iTableViewType, out List<string> m_lstFieldName,
            out List<string> m_lstFieldNameU, ref List<string> m_lstFieldNameForData, ref List<string> m_lstFieldNameForDataU, ref Dictionary<string, ColumnFilter> m_dicFieldNameUFilter, ref int m_FirstUOMIndex)
        {
            var ret = "";
            // m_lstFieldName is a new copy of the caller's list in its original order.
            // m_lstFieldNameU gets one entry per field in the same loop, so the two lists stay
            // index-aligned.
            m_lstFieldName = new List<string>(lstFieldName);
            m_lstFieldNameU = new List<string>();
            try
            {
                // The two data lists are emptied first because, as ref parameters, they may hold a
                // previous call's contents. m_dicFieldNameUFilter is not cleared, so a key already
                // present, or a field listed twice, makes Add throw; the error is then returned
                // with the lists partly filled.
                m_lstFieldNameForData.Clear();
                m_lstFieldNameForDataU.Clear();

                bool hasUOMField = false;
                bool valueDataTypeHandled = false;
                // In this pass each field goes to at most one place in the data list. UOM fields
                // are held back and only flagged, a few view-specific fields are dropped, and
                // everything else is appended in input order.
                foreach (string fn in m_lstFieldName)
                {
                    // Membership uses the HashSet's own comparer. For Vars, VariableType and MID
                    // are matched case-sensitively, while InitTagDescription and ModelName are
                    // matched ignoring case.
                    if (hsUOMFieldName.Contains(fn))
                    {
                        hasUOMField = true;
                    }
                    else if ((iTableViewType == TableViewTypeEnum.Vars) && ((fn == "VariableType") || (fn == "MID")))
                    {
                        //mvarVariableType and mvarmid are added back later
                    }
                    else if ((iTableViewType == TableViewTypeEnum.Tags) && (string.Compare("InitTagDescription", fn, true) == 0))
                    {
                        // InitTagDescription is left out of the data fields.
                    }
                    else if ((iTableViewType == TableViewTypeEnum.Vars) && (string.Compare("ModelName", fn, true) == 0))
                    {
                        // ModelName is left out of the data fields.
                    }
                    else
                    {
                        m_lstFieldNameForData.Add(fn);

                        // For Tags, ValueDataType is placed directly after the first OverrideValue
                        // or OverrideValueString field. For example, [Name, OverrideValue,
                        // OverrideValueString] gives [Name, OverrideValue, ValueDataType,
                        // OverrideValueString]. The flag prevents a second insertion.
                        if ((iTableViewType == TableViewTypeEnum.Tags) && !valueDataTypeHandled)
                        {
                            if ((string.Compare(fn, "OverrideValue", true) == 0) || (string.Compare(fn, "OverrideValueString", true) == 0))
                            {
                                // If the caller already listed ValueDataType (exact-case match),
                                // it is not added here, because the loop adds it at its own
                                // position; the flag is still set.
                                if (!lstFieldName.Contains("ValueDataType")) m_lstFieldNameForData.Add("ValueDataType");
                                valueDataTypeHandled = true;
                            }
                        }
                    }
                    // This runs for every field, including UOM and skipped ones. As a result the
                    // filter dictionary and m_lstFieldNameU cover the caller's full list, not just
                    // the data fields.
                    ColumnFilter cf = new ColumnFilter();
                    cf.FieldName = fn;
                    m_lstFieldNameU.Add(cf.FieldNameU);
                    m_dicFieldNameUFilter.Add(cf.FieldNameU, cf);
                }

                // UOM fields go after all other data fields, in the order the HashSet enumerates
                // them. Every entry of hsUOMFieldName is added, including those the caller did not
                // list, as long as at least one was listed.
                if (hasUOMField)
                {
                    // This counts the data fields gathered so far that are not in
                    // TagRunTimeAttributeList, giving the first UOM field's index once those
                    // run-time fields are left out. For example, [Name, Desc, R] with only R in
                    // that list gives 2, although the UOM fields start at index 3 here. The value
                    // is left unchanged when no UOM field is listed.
                    m_FirstUOMIndex = m_lstFieldNameForData.Where(f => !TagRunTimeAttributeList.Contains(f)).Count();
                    foreach (string fn in hsUOMFieldName)
                    {
                        m_lstFieldNameForData.Add(fn);
                    }
                }

                // Fixed trailing columns are appended per view type after the UOM block. For Vars
                // this restores VariableType and MID, which the first pass dropped, so they always
                // sit at the end.
                if (iTableViewType == TableViewTypeEnum.Vars)
                {
                    m_lstFieldNameForData.Add("VariableType");
                    m_lstFieldNameForData.Add("MID");
                }
                else if (iTableViewType == TableViewTypeEnum.Snapshots)
                {
                    m_lstFieldNameForData.Add("VariableType");
                    m_lstFieldNameForData.Add("MID");
                    m_lstFieldNameForData.Add("SnapshotID");
                }
                else if (iTableViewType == TableViewTypeEnum.Resultsets)
                {
                    m_lstFieldNameForData.Add("SeqID");
                    m_lstFieldNameForData.Add("Explanation");
                    m_lstFieldNameForData.Add("DCRunID");
                    m_lstFieldNameForData.Add("ModelRunInputID");
                    m_lstFieldNameForData.Add("PreRunSnapshotID");
                    m_lstFieldNameForData.Add("PostRunSnapshotID");
                    m_lstFieldNameForData.Add("ModelRunInfo");
                    m_lstFieldNameForData.Add("ResultSetID");
                }

                // The upper-case list is built last from the finished data list so both stay
                // index-aligned; for example, "SeqID" at index 5 gives "SEQID" at index 5.
                foreach (string fn in m_lstFieldNameForData)
                {
                    m_lstFieldNameForDataU.Add(fn.ToUpper());
                }
            }
            catch (Exception ee)
            {
                ret = ee.Message + "\r\n" + ee.StackTrace;
            }
            if (ret != "") ret = ret + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return ret;
        }

        //============================================================================
        /// <summary>
        /// This function initializes the HashSet which contains the fields
        /// that cannot change once are populated.
        /// </summary>
        //============================================================================
        public static string InitializeHsVariablesReadOnlyFieldNameU()
        {
            string ret = "";
            try
            {
                // A non-empty set means it was filled already, so repeated calls add nothing. The
                // entries below are written in upper case.
                if (m_hsVariablesReadOnlyFieldNameU.Count > 0)
                {
                    return ret;
                }
                m_hsVariablesReadOnlyFieldNameU.Add("NAME");
                m_hsVariablesReadOnlyFieldNameU.Add("MODELNAME");
                m_hsVariablesReadOnlyFieldNameU.Add("SPECTYPE");
                m_hsVariablesReadOnlyFieldNameU.Add("UNITSINMODEL");
                m_hsVariablesReadOnlyFieldNameU.Add("PAIREDTO");
                m_hsVariablesReadOnlyFieldNameU.Add("ALTERNATETO");
                m_hsVariablesReadOnlyFieldNameU.Add("CONTROLLEDPAIR");
            }
            catch (System.Exception ee)
            {
                ret = ee.Message + "\r\n" + ee.StackTrace;
            }
            if (ret != "") ret = ret + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return ret;
        }

        //============================================================================
        /// <summary>
        /// This function removes the fields from arrFieldSetup which are marked as
        /// obsolete in m_lstObsoleteFieldInSetup list.
        /// </summary>
        //============================================================================
        public static string RemoveObsoleteFieldsInSetup(ref string[] arrFieldSetup)
        {
            string ret = "";
            try
            {
                List<string> lstFieldSetup = new List<string>();
                // The obsolete names are first upper-cased into a set, so the later match ignores
                // case.
                HashSet<string> hsObsoleteFieldInSetup = new HashSet<string>();

                string curField = "";
                foreach (string ofs in m_lstObsoleteFieldInSetup)
                {
                    curField = ofs.ToUpper();
                    // Two obsolete entries that differ only in case, such as "Foo" and "FOO",
                    // count as a repeat. The method then returns an error at once and leaves
                    // arrFieldSetup as it was. The message already carries the routine suffix, and
                    // returning from inside the try skips the suffix step at the end, so the
                    // suffix appears once.
                    if (hsObsoleteFieldInSetup.Contains(curField))
                    {
                        ret = "Redundant field name (" + ofs + ") encountered.";
                        ret = ret + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                        return ret;
                    }
                    hsObsoleteFieldInSetup.Add(curField);
                }

                // Kept fields retain their original spelling and order; for example, obsolete
                // ["Foo"] with setup ["A", "foo", "B"] gives ["A", "B"]. A null element throws in
                // ToUpper, and the catch returns the error before the array is replaced.
                for (int i = 0; i < arrFieldSetup.Length; i++)
                {
                    curField = arrFieldSetup[i].ToUpper();
                    if (hsObsoleteFieldInSetup.Contains(curField))
                    {
                        //skip this field
                    }
                    else
                    {
                        lstFieldSetup.Add(arrFieldSetup[i]);
                    }
                }
                // The caller's variable is pointed at a new, possibly shorter array, and the old
                // array object itself is not modified.
                arrFieldSetup = lstFieldSetup.ToArray();
            }
            catch (System.Exception ee)
            {
                ret = ee.Message + "\r\n" + ee.StackTrace;
            }
            if (ret != "") ret = ret + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return ret;
        }

        //============================================================================
        /// <summary>
        /// This function checks that the field info dictionary is available.
        /// </summary>
        //============================================================================
        public static string InitializeAOLFieldInfo()
        {
            string ret = "";
            try
            {
                // Reading Count is the whole check. If dicAOLFieldInfo is null, the access throws
                // and the message is returned; otherwise the method returns an empty string.
                int fieldInfoCount = dicAOLFieldInfo.Count;
            }
            catch (System.Exception ee)
            {
                ret = ee.Message + "\r\n" + ee.StackTrace;
            }
            if (ret.Length > 0) ret = ret + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return ret;
        }

        //============================================================================
        /// <summary>
        /// This function initializes the signal definitions and their default
        /// tag names at project and model level.
        /// </summary>
        //============================================================================
        public static string InitializeAOLSignalInDB()
        {
            string ret = "";
            try
            {
                // A non-null list means the signals were set up already. The list is assigned
                // before any signal is added, so a call that failed part way also counts as done
                // on later calls.
                if (AOLSignalInDBList != null)
                {
                    return ret;
                }
                AOLSignalInDBList = new List<SignalDef>();
                // The three lookups are recreated together with the list, so they always describe
                // the same set of signals.
                m_dicModelWiseSigNameUDefTagName = new Dictionary<string, string>();
                m_dicProjectWiseSigNameUDefTagName = new Dictionary<string, string>();
                m_nvcSigNameWithStatID = new NameValueCollection();

                // Adds one signal to the list and maps its upper-cased name to its default tag in
                // exactly one of the two dictionaries, chosen by modelWise. For example,
                // SigSSDetect with modelWise false gives the project-wise entry SIGSSDETECT ->
                // SSDETECT. A repeated name would make Dictionary.Add throw, ending the setup in
                // the catch.
                void AddSignal(int ordinal, string sigName, string description, string defTagName, bool firstFlag, int statID, bool modelWise, bool lastFlag)
                {
                    AOLSignalInDBList.Add(new SignalDef(ordinal, sigName, description, defTagName, firstFlag, (short)statID, modelWise, lastFlag));
                    if (modelWise)
                    {
                        m_dicModelWiseSigNameUDefTagName.Add(sigName.ToUpperInvariant(), defTagName);
                    }
                    else
                    {
                        m_dicProjectWiseSigNameUDefTagName.Add(sigName.ToUpperInvariant(), defTagName);
                    }
                }

                // Ordinals rise in steps of ten, with gaps. statID is non-zero only for the 18
                // scan, loop and solution-count signals; they use each value from 1 to 18 once,
                // and all of them are model-wise. Only the last four signals pass true for
                // lastFlag.
                AddSignal(10, "SigSSDetect", "Steady-state detection signal tag", "SSDETECT", true, 0, false, false);
                AddSignal(20, "SigRmpSSDetect", "Ramp steady-state signal tag", "RSSDETECT", true, 0, false, false);
                AddSignal(30, "SigRmpForceSS", "Force ramp steady-state signal tag", "RFORCESS", true, 0, false, false);
                AddSignal(40, "SigInitSS", "Initialize steady-state signal tag", "INITSS", true, 0, false, false);
                AddSignal(50, "SigResolveSS", "Resolve steady-state signal tag", "RESSS", true, 0, false, false);
                AddSignal(60, "SigForceSS", "Force steady-state signal tag", "FORCESS", true, 0, false, false);
                AddSignal(70, "SigSSPrint", "Steady-State Print Flag signal tag", "SSDPRT", false, 0, false, false);
                AddSignal(80, "SigApoStatus", "AOL status signal tag", "APOSTAT", true, 0, false, false);
                AddSignal(90, "SigApoTXStatus", "AOL status (text) signal tag", "APOTXST", false, 0, false, false);
                AddSignal(100, "SigApoOnOff", "AOL On Off signal tag", "APOONOFF", false, 0, false, false);
                AddSignal(110, "SigRmpOnOff", "Ramp On Off signal tag", "RMPONOFF", false, 0, true, false);
                AddSignal(120, "SigApoElapTime", "AOL elapsed time signal tag", "APOETIM", true, 0, true, false);
                AddSignal(150, "SigRmpPrint", "Ramp Print Flag signal tag", "RMPPRT", false, 0, false, false);
                AddSignal(180, "SigApoWakeUp", "AOL Wake Up Flag signal tag", "APOWAKE", false, 0, false, false);
                AddSignal(190, "SigReadSup", "READ Suppress Flag signal tag", "READSUP", false, 0, false, false);
                AddSignal(200, "SigWriteSup", "WRITE Suppress Flag signal tag", "WRITSUP", false, 0, false, false);
                AddSignal(220, "SigFullTime", "Full solution time stamp signal tag", "FULLTIM", true, 0, true, false);
                AddSignal(230, "SigFullDate", "Full solution date stamp signal tag", "FULLDAT", true, 0, true, false);
                AddSignal(240, "SigOptTime", "Solution time stamp signal tag", "OPTTIM", true, 0, true, false);
                AddSignal(250, "SigOptDate", "Solution date stamp signal tag", "OPTDAT", true, 0, true, false);
                AddSignal(260, "SigRmpTime", "Ramper complete time stamp signal tag", "RMPTIM", true, 0, true, false);
                AddSignal(270, "SigRmpDate", "Ramper complete date stamp signal tag", "RMPDAT", true, 0, true, false);
                AddSignal(280, "SigSolCurMon", "Current month solutions received signal tag", "SOLCMN", true, 14, true, false);
                AddSignal(290, "SigSolLastMon", "Last month solutions received signal tag", "SOLLMN", true, 15, true, false);
                AddSignal(300, "SigSolLast24", "Last 24 hours solutions received signal tag", "SOLL24", true, 13, true, false);
                AddSignal(310, "SigImplCurMon", "Current month solutions implemented signal tag", "IMPCMN", true, 17, true, false);
                AddSignal(320, "SigImplLastMon", "Last month solutions implemented signal tag", "IMPLMN", true, 18, true, false);
                AddSignal(330, "SigImplLast24", "Last 24 hours solutions implemented signal tag", "IMPL24", true, 16, true, false);
                AddSignal(340, "SigLoopTotal", "Total number of loops signal tag", "LOOPTOT", true, 6, true, false);
                AddSignal(350, "SigLoopOnCtl", "Number of loops on control signal tag", "LOOPCTL", true, 7, true, false);
                AddSignal(360, "SigLoopOnOpt", "Number of loops on optimization signal tag", "LOOPOPT", true, 8, true, false);
                AddSignal(370, "SigScanTotal", "Total number of scan points signal tag", "SCANTOT", true, 1, true, false);
                AddSignal(380, "SigScanBad", "Number of bad point signal tag", "SCANBAD", true, 2, true, false);
                AddSignal(390, "SigScanOvr", "Number of override points signal tag", "SCANOVR", true, 3, true, false);
                AddSignal(420, "SigPcntSSLast24", "Percent Steady last 24 Hours signal tag", "PCSSL24", true, 0, false, false);
                AddSignal(430, "SigPcntSSCurMon", "Percent Steady this month signal tag", "PCSSCMN", true, 0, false, false);
                AddSignal(440, "SigPcntSSLastMon", "Percent Steady last Month signal tag", "PCSSLMN", true, 0, false, false);
                AddSignal(460, "SigLoopOffCtl", "Number of loops off control signal tag", "LOOPOFFCTL", true, 10, true, false);
                AddSignal(470, "SigLoopOffOpt", "Number of loops off optimization signal tag", "LOOPOFFOPT", true, 11, true, false);
                AddSignal(480, "SigLoopNotOpt", "Number of loops not being optimized signal tag", "LOOPOPTNO", true, 12, true, false);
                AddSignal(490, "SigLoopOpt", "Number of loops being optimized signal tag", "LOOPOPTYES", true, 9, true, false);
                AddSignal(500, "SigScanClamp", "Number of clamped points signal tag", "SCANCLAMP", true, 4, true, false);
                AddSignal(510, "SigScanAlt", "Number of alternates used signal tag", "SCANALT", true, 5, true, false);
                AddSignal(520, "SigWatchDogKill", "Watchdog Kill signal tag", "WDGKILL", false, 0, false, false);
                AddSignal(530, "SigStartCycle", "Start of Cycle Flag signal tag", "STARTCYCLE", false, 0, true, false);
                AddSignal(540, "SigRunMode", "Project run mode: Test mode / Connect to IMS", "RUNMODE", true, 0, false, false);
                AddSignal(550, "SigProcCase2", "Post case 1 continuation status", "PROCCASE2", false, 0, true, false);
                AddSignal(560, "SigProcRamp", "Post case 2 ramp status", "PROCRAMP", false, 0, true, false);
                AddSignal(570, "SigOperAcceptReject", "Operator Accept/Reject Switch", "OPERACCREJ", true, 0, true, true);
                AddSignal(580, "SigNewSetpointsAlarm", "New Setpoints Alarm", "NEWSPALARM", true, 0, true, true);
                AddSignal(590, "SigAutoAcceptReject", "Auto Accept/Reject Switch", "AUTOACCREJ", false, 0, true, true);
                AddSignal(600, "SigLastImplStat", "Last Implementation Status", "LASTIMPLSTAT", true, 0, true, true);

                // This array names exactly the signals given a non-zero statID, in statID order 1
                // to 18; for example, SigScanTotal is 1 and SigImplLastMon is 18.
                string[] arrSigNameWithStatID = new string[]
                {
                    "SigScanTotal", "SigScanBad", "SigScanOvr", "SigScanClamp", "SigScanAlt",
                    "SigLoopTotal", "SigLoopOnCtl", "SigLoopOnOpt", "SigLoopOpt", "SigLoopOffCtl", "SigLoopOffOpt", "SigLoopNotOpt",
                    "SigSolLast24", "SigSolCurMon", "SigSolLastMon", "SigImplLast24", "SigImplCurMon", "SigImplLastMon"
                };
                foreach (string sigName in arrSigNameWithStatID)
                {
                    // Each name is stored as both key and value. NameValueCollection keys compare
                    // case-insensitively by default, so a lookup with any casing of these 18 names
                    // finds them.
                    m_nvcSigNameWithStatID.Add(sigName, sigName);
                }
            }
            catch (System.Exception ee)
            {
                ret = ee.Message + "\r\n" + ee.StackTrace;
            }
            if (ret.Length > 0) ret = ret + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return ret;
        }

        //============================================================================
        /// <summary>
        /// This function initializes the nodes of the navigation tree view.
        /// </summary>
        //============================================================================
        public static string InitializeAOLTreeviewNode()
        {
            string ret = "";
            try
            {
                // Built once; while the list is non-null, later calls return at once without
                // rebuilding it.
                if (AOLTreeviewNodeList != null)
                {
                    return ret;
                }
                AOLTreeviewNodeList = new List<AOLTreeviewNode>();
                // Parents are given by caption, and each parent node is added before its children.
                // The captions Specifications and Grid View occur under more than one parent, so a
                // caption alone does not identify a node. Ids run from 1 to 12 and then 14. Setup
                // and its Specifications child share the form name APOSetup_Specif, and Variables
                // and its Specifications child share APOVars_Specif.
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(1, "Setup", "Root", "APOForms", "APOSetup_Specif", 1, false));
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(2, "Specifications", "Setup", "APOForms", "APOSetup_Specif", 11, false));
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(3, "Options", "Setup", "APOForms", "APOSetup_Option", 12, false));
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(4, "Tags", "Root", "APOForms", "APOTags_Sectio", 2, false));
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(5, "Specifications", "Tags", "APOForms", "APOTags_Specif", 21, false));
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(6, "Grid View", "Tags", "APOForms", "APOTags_GridVW", 22, false));
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(7, "Models", "Root", "APOForms", "APOModels_Models", 3, false));
                // ModelI is the only node with 0 as the sixth argument and true as the last.
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(8, "ModelI", "Models", "APOForms", "APOModels_ModelI", 0, true));
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(9, "Variables", "Root", "APOForms", "APOVars_Specif", 4, false));
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(10, "Specifications", "Variables", "APOForms", "APOVars_Specif", 31, false));
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(11, "Grid View", "Variables", "APOForms", "APOVars_GridVW", 32, false));
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(12, "Units Conversion", "Root", "APOForms", "APOUnits_Specif", 5, false));
                AOLTreeviewNodeList.Add(new AOLTreeviewNode(14, "User GUI", "Root", "APOForms", "APOUGUI_Specif", 6, false));
            }
            catch (System.Exception ee)
            {
                ret = ee.Message + "\r\n" + ee.StackTrace;
            }
            if (ret.Length > 0) ret = ret + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            return ret;
        }

    }

    #endregion
}
