/*
 * Keeps a client-side cache of project configuration (TheProjInfo) in step with a configuration
 * service. Most methods follow one pattern. They read stored per-field timestamps from
 * AOLSystemHelper and pass them by ref to an IAOLConfig call, or sometimes a SqlConnection helper,
 * which returns a DataTable. The matching group on TheProjInfo applies the changes that
 * SetChangedArray flags, and the advanced timestamps are written back. The Complete*Update methods
 * call each other so that groups other data depends on are refreshed first;
 * CompleteVariableUpdate, for example, runs the tag, setup and model updates before the variable
 * table. Errors travel back as non-empty strings with the routine name appended, while Initialize
 * and the AOLServerName setter throw instead. The rest of the code exports config tables to
 * delimited text files, rewrites formulas in place and runs configuration consistency checks.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;


namespace WelraRel
{
    /// <summary>
    /// Holds one client's view of a project: the cached ProjInfo, the server name with its derived
    /// values, and the password string used by the methods that take no sPw argument. The
    /// constructor runs Initialize, so a new instance already has an empty ProjInfo that is also
    /// published to the static AppContentBase slot. Apart from Initialize and the AOLServerName
    /// setter, public methods report failure through the returned string, and an empty string means
    /// success.
    /// </summary>
    public class ClientAppContent : AppContentBase
    {
        #region Data Members

        /// <summary>
        /// Cache of every configuration group; assign it through TheProjInfo so the static copy in
        /// AppContentBase points at the same object. UpdateUnitsAndTimestamp and LoadCustomUnits
        /// read this field directly, which reaches the same object as the property.
        /// </summary>
        private ProjInfo m_TheProjInfo;
        /// <summary>
        /// Trimmed server name exactly as last assigned through AOLServerName; empty after
        /// Initialize.
        /// </summary>
        private string m_AOLServerName;
        /// <summary>
        /// Receives the out value from AppUtils.ModifyProjectName for the current server name, and
        /// is reset to empty when the name is empty.
        /// </summary>
        private string m_AOLServerNameModified;
        /// <summary>
        /// Set by NetUtils.IsSameServer through out when the server name is compared with
        /// AppContentBase.CurrentMachineName; false for an empty name.
        /// </summary>
        private bool m_IsLocalServer;
        /// <summary>
        /// Password passed to the server by GetWholeTable, GetTagList, CompleteModelUpdate,
        /// CompleteVariableUpdate's variable fetch, CleanDanglingTagReferenceInSections and the
        /// config-service path of FormulaI2SInTextTable; starts as an empty string.
        /// </summary>
        private string m_Pw = "";

        #endregion

        #region Construction Destruction

        /// <summary>
        /// Runs the base constructor and then Initialize; an Initialize failure escapes from the
        /// constructor as the exception Initialize builds and logs.
        /// </summary>
        public ClientAppContent()
            : base()
        {
            this.Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stores whatever is assigned, including null, with no checks; methods that use it pass it
        /// on to the server unchanged.
        /// </summary>
        public string Pw
        {
            get
            {
                return this.m_Pw;
            }
            set
            {
                this.m_Pw = value;
            }
        }

        /// <summary>
        /// The setter also replaces AppContentBase.m_TheStaticProjInfo. Because that slot is
        /// static, code that reads it sees the ProjInfo assigned last, by whichever instance
        /// assigned it.
        /// </summary>
        public ProjInfo TheProjInfo
        {
            get
            {
                return this.m_TheProjInfo;
            }
            set
            {
                this.m_TheProjInfo = value;
                // Make it persist in the client
                AppContentBase.m_TheStaticProjInfo = this.m_TheProjInfo;
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Resets the server-name state and installs a new empty ProjInfo, which discards any
        /// cached groups if called again on a live instance. Unlike the other methods it does not
        /// return an error string. A failure is appended to a log file in AOLSysWorkDir and then
        /// thrown as a new Exception that carries the same text.
        /// </summary>
        public void Initialize()
        {
            string sRts = "";
            try
            {
                // Base initialization runs first, inside the try, so its failures are logged and
                // rethrown the same way as this method's own.
                base.Initialize();

                this.m_AOLServerName = "";
                this.m_AOLServerNameModified = "";
                this.m_IsLocalServer = false;
                // Goes through the property rather than the field so the static ProjInfo copy is
                // replaced as well.
                this.TheProjInfo = new ProjInfo();
            }
            catch (Exception e)
            {
                // Inner-exception text comes first, behind its localized prefix; with no inner
                // exception only the prefix is written, followed by the outer message and stack
                // trace.
                sRts = AOLLocalization.Properties.Resources.InnerExceptionMessage 
                    + (e.InnerException != null ? e.InnerException.Message : "") + "\r\n" + AOLLocalization.Properties.Resources.ExceptionMessage 
                    + e.Message + "\r\n" + e.StackTrace;
            }
            // sRts is non-empty only when the catch ran, so logging and the rethrow happen only on
            // failure.
            if (sRts.Length > 0)
            {
                // The routine tag is the reflected class name plus the method's signature text,
                // added before the text is logged so the log line names its source.
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
                // The log file name is FileNames.APOEngineNNN_EXE with '.log' appended, inside
                // AOLSysWorkDir; AppendAllText creates the file when absent. If this write throws,
                // that exception escapes instead of the built message.
                System.IO.File.AppendAllText(System.IO.Path.Combine(AOLSysWorkDir,
                    FileNames.APOEngineNNN_EXE + ".log"), sRts);
                throw (new Exception(sRts));
            }
        }

        #endregion

        #region Server Connection

        /// <summary>
        /// Read-only; only the AOLServerName setter changes it.
        /// </summary>
        public bool IsLocalServer
        {
            get
            {
                return this.m_IsLocalServer;
            }
        }

        /// <summary>
        /// Setting trims the value and then derives the modified name and the local-server flag
        /// from it. An empty or all-whitespace value clears both derived values without calling
        /// either helper. A null value throws NullReferenceException from Trim.
        /// </summary>
        public string AOLServerName
        {
            set
            {
                // Stored before validation, so if a helper below reports an error and the setter
                // throws, m_AOLServerName already holds the new trimmed value.
                this.m_AOLServerName = value.Trim();
                // An empty name is a valid state meaning no server is set, not an error.
                if (this.m_AOLServerName.Length == 0)
                {
                    this.m_AOLServerNameModified = "";
                    this.m_IsLocalServer = false;
                }
                else
                {
                    // The modified name is written straight into the field through out. An error
                    // string from ModifyProjectName is tagged with the routine and thrown, so the
                    // setter stops before the local-server check.
                    string sRts = AppUtils.ModifyProjectName(this.m_AOLServerName,
                        out this.m_AOLServerNameModified);
                    if (sRts.Length > 0)
                    {
                        sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name
                            + "." + MethodBase.GetCurrentMethod().ToString();
                        throw (new Exception(sRts));
                    }
                    // Compares the trimmed name with the machine name held by AppContentBase; the
                    // out argument writes the answer into m_IsLocalServer directly.
                    sRts = NetUtils.IsSameServer(this.m_AOLServerName, AppContentBase.CurrentMachineName,
                        out this.m_IsLocalServer);
                    if (sRts.Length > 0)
                    {
                        sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                            + MethodBase.GetCurrentMethod().ToString();
                        throw (new Exception(sRts));
                    }
                }
            }
            get
            {
                return this.m_AOLServerName;
            }
        }

        /// <summary>
        /// Read-only; recomputed on each assignment to AOLServerName.
        /// </summary>
        public string AOLServerNameModified
        {
            get
            {
                return this.m_AOLServerNameModified;
            }
        }

        #endregion

        #region User Info

        /// <summary>
        /// Shared by all instances and filled lazily on the first read of UserName.
        /// </summary>
        private static string m_UserName = "";

        /// <summary>
        /// Reads Environment.UserName once and caches it. If the environment gives an empty name,
        /// 'Unknown' is cached instead, so once the cache is filled later reads return it without
        /// asking the environment again.
        /// </summary>
        public static string UserName
        {
            get
            {
                if (ClientAppContent.m_UserName.Length == 0)
                {
                    ClientAppContent.m_UserName = Environment.UserName;
                    if (ClientAppContent.m_UserName.Length == 0)
                    {
                        ClientAppContent.m_UserName = "Unknown";
                    }
                }
                return ClientAppContent.m_UserName;
            }
        }

        #endregion

        #region Model related routines

        /// <summary>
        /// Applies a model list the caller already fetched to the cached model group. The arguments
        /// are passed on in a different order from this method's own: changed flags and table
        /// first, then indices and timestamps. Exceptions become the returned string.
        /// </summary>
        public string UpdateModelListAndTimestamp(Int16[] arrIndex, double[] arrTimestamp, bool[] arrChanged,
            DataTable rs)
        {
            string sRts = "";
            try
            {
                // The rs argument is not disposed here; the caller owns it.
                sRts = this.TheProjInfo.theModelGroup.UpdateModelListAndTimestamps(arrChanged, rs, arrIndex,
                    arrTimestamp);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes the cached model list from the server. It gets the model-list index, timestamp
        /// and changed arrays, lets the server fill rs and update the timestamps in place, and
        /// derives changed flags from the indices and new timestamps. Flags, table, indices and
        /// timestamps then go to the model group. Callers such as CompleteSetupUpdate and
        /// GetSnapshots treat its empty result as success.
        /// </summary>
        public string GetModelList(IAOLConfig xTheConfig, string sPw)
        {
            // A missing config object counts as nothing to do, not an error, and returns before
            // any arrays are built.
            if (xTheConfig == null)
            {
                return string.Empty;
            }

            string sRts = "";
            Int16[] arrIndices;
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                // The three arrays come back together and index the same timestamp slots, so they
                // must not be reordered before being handed on.
                sRts = AOLSystemHelper.GetArraysForModelList(out arrIndices, out arrTimestamps, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // arrTimestamps is passed by ref; the server may advance entries that
                // SetChangedArray then compares against.
                sRts = xTheConfig.GetModelList(sPw, out rs, ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // A null table with no error returns empty and leaves the model group untouched.
                if (rs == null)
                {
                    goto ExitLine;
                }
                // Changed flags are derived only after the server has updated the timestamps,
                // since they depend on the new values.
                sRts = AOLSystemHelper.SetChangedArray(arrIndices, arrTimestamps, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // The model group receives the updated timestamps along with the table.
                sRts = this.TheProjInfo.theModelGroup.UpdateModelListAndTimestamps(arrChanged, rs, arrIndices,
                    arrTimestamps);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        // Every path reaches this cleanup, including the catch, so the server's table is cleared
        // and disposed before returning.
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes the model list and then the whole setup table. It loads the stored setup
        /// timestamps into a 70-entry array, passes them with a 70-entry changed array to GetSetup,
        /// and hands any returned table with its flags to the setup group.
        /// </summary>
        public string CompleteSetupUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";

            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                // A model-list failure stops the setup refresh before any setup timestamps are
                // read.
                sRts = GetModelList(xTheConfig, sPw);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // The same 70-entry size is used for both arrays passed together to GetSetup, and
                // the timestamps are filled from m_arrSetupCfgTimeStampIndex.
                arrTimestamps = new double[70];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrSetupCfgTimeStampIndex, ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[70];
                // GetSetup fills the changed flags and may advance the timestamps; the table comes
                // back through out.
                sRts = xTheConfig.GetSetup(sPw, ref arrChanged, ref arrTimestamps, out rs);
                // The table is applied whenever one was returned.
                if (rs != null)
                {
                    sRts = this.TheProjInfo.theSetupGroup.SetSetup(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                    }
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                // The routine tag builds a trail through nested calls. An error raised in
                // GetModelList and seen through this method carries two 'Routine=' lines, the
                // inner one first.
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Fetches only nine setup fields by name instead of the whole setup table. Each name maps
        /// to a timestamp slot through the key 'Setup_' plus the name. The server fills the table,
        /// flags and timestamps, the setup group applies the changed fields, and the timestamps are
        /// stored last. CompleteVariableUpdate uses this in place of CompleteSetupUpdate when
        /// running in the simulator and not online.
        /// </summary>
        public string GetSetupForPlantData(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";

            double[] arrTimestamps;
            bool[] arrChanged;
            string[] sFieldNameArray;
            int iFildCount;
            Int16[] arrIndex;
            DataTable rs = null;

            try
            {
                // All four arrays are sized from this count, and the names below fill positions 0
                // to 8, so a field added to the list needs the count raised to match.
                iFildCount = 9;
                sFieldNameArray = new string[iFildCount];
                arrIndex = new Int16[iFildCount];

                arrTimestamps = new double[iFildCount];
                arrChanged = new bool[iFildCount];

                sFieldNameArray[0] = "SSMaxBadValues";
                sFieldNameArray[1] = "SSMaxBadTags";
                sFieldNameArray[2] = "SSDevStatFlag";
                sFieldNameArray[3] = "SSFlatLineCount";
                sFieldNameArray[4] = "DataSourceForImport";
                sFieldNameArray[5] = "StartDateForImport";
                sFieldNameArray[6] = "StartTimeForImport";
                sFieldNameArray[7] = "EndDateForImport";
                sFieldNameArray[8] = "EndTimeForImport";

                // Position i of arrIndex belongs to sFieldNameArray[i]; for example the key for
                // position 0 is 'Setup_SSMaxBadValues'. This pairing lets the changed flags map
                // back to field names.
                for (int i = 0; i < sFieldNameArray.Length; i++)
                {
                    arrIndex[i] = AOLSystemHelper.GetCfgTimeStampIndex("Setup_" + sFieldNameArray[i]);
                }
                // arrTimestamps is new here, so every entry sent to the server is 0.0 rather than
                // a stored value; the server writes results back through ref.
                sRts = xTheConfig.GetSetupForPlantData(sPw, sFieldNameArray, arrIndex, ref arrChanged, ref arrTimestamps, out rs);

                // A server error skips both the setup update and the timestamp store.
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                if (rs == null)
                {
                    goto ExitLine;
                }

                // Field names are passed again so the setup group can match flags to columns by
                // position.
                sRts = this.TheProjInfo.theSetupGroup.SetSetupForPlantData(rs, sFieldNameArray, arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // Runs only after the setup group accepted the data, so a failure there leaves the
                // stored timestamps as they were.
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        #endregion

        #region Tag Support

        /// <summary>
        /// Builds the index, timestamp and changed arrays for the five tag-list keys through
        /// AOLSystemHelper. The outputs are pre-set to null so they still have a value if the
        /// helper throws. GetTagList and GetRSForAVariablesView both rely on this key set.
        /// </summary>
        public static string GetIndexTimestampChangedArraysForTag(out short[] arrIndex, 
            out double[] arrTimestamp, out bool[] arrChanged)
        {
            string sRts = "";
            arrIndex = null;
            arrTimestamp = null;
            arrChanged = null;
            try
            {
                // The key order fixes the array order: index 0 is 'Tag_Added', index 4 is
                // 'Tags_TagType'.
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(
                    new string[] { "Tag_Added", "Tag_Deleted", "Tags_TagName", "Tags_Description", "Tags_TagType" },
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Applies a tag list the caller already fetched, then stores the timestamps for the
        /// changed slots. The timestamps are stored only when the tag group reported no error; rs
        /// stays owned by the caller.
        /// </summary>
        public string UpdateTagListAndTimestamp(Int16[] arrIndex, double[] arrTimestamp, bool[] arrChanged,
            DataTable rs)
        {
            string sRts = "";
            try
            {
                // The tag group receives only the changed flags and the table; the indices and
                // timestamps are used only for the store below.
                sRts = this.TheProjInfo.theTagGroup.UpdateTagList(arrChanged, rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // Skipped by the goto when UpdateTagList fails, so a failed update does not
                // advance the timestamps.
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        #endregion

        #region Tag and Variable Related Routines

        /// <summary>
        /// Refreshes the full tag table. It loads 80 stored tag timestamps, fetches the table with
        /// GetTable code 9, refreshes all units ordered by type, applies any returned tag table and
        /// then stores the timestamps. The units refresh sits between fetching and applying the
        /// tags, so the units group is current when SetTags runs.
        /// </summary>
        public string CompleteTagUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                // The 80-entry size is shared by both arrays passed to GetTable below and by the
                // index array used for the final store.
                arrTimestamps = new double[80];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrTagsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[80];
                // rs starts null and is passed by ref; the server may leave it null.
                sRts = xTheConfig.GetTable(sPw, 9, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // The discard drops the unit ID list, which stays empty anyway because bNeedIDs is
                // false.
                sRts = GetAllUnits(xTheConfig, sPw, AOLSystemHelper.GetOrderIndex("AllUnits", "TypeID"), false, out _);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // With no tag table the apply step is skipped, but the timestamps returned by the
                // server are still stored below.
                if (rs != null)
                {
                    sRts = this.TheProjInfo.theTagGroup.SetTags(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                // Uses the same index array that filled arrTimestamps, so slot i is written back
                // to where it was read.
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrTagsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes the variables behind a variables grid and returns the IDs to display in sVIDs.
        /// It collects timestamp arrays for units (only when the view shows a units column), for
        /// the tag list (only when the view references tags), for the model list, and for each data
        /// field of the view. One server call returns units, a journal record and further tables.
        /// With an empty journal the cache is left alone and IDs come from it. Otherwise changed
        /// flags are derived, the variable group applies the journal and timestamps are stored
        /// before the IDs are computed.
        /// </summary>
        public string GetRSForAVariablesView(IAOLConfig xTheConfig, string sPw, VarTableView xVarTableView,
            Int16 iOrderIndex, int iMIDFilter, bool bGetAllIDs, out string sVIDs, string sClientFolder)
        {
            string sRts = "";
            bool bTestFlag;
            DataTable RSFull = null;
            DataTable RSFlds = null;
            DataTable RSUnits = null;
            Int16 TSIndexUnits = 0;
            double TSUnits = 0;
            Int16[] arrIndex;
            double[] arrTimestamp;
            bool[] arrChanged;
            Int16[] arrIndexTag = null;
            double[] arrTimestampTag = null;
            bool[] arrChangedTag = null;
            Int16[] arrIndexForModel;
            double[] arrTimestampForModel;
            bool[] arrChangedForModel;
            string[] sFieldNameForData = null;
            string sJournalRecord = string.Empty;

            sVIDs = "";
            try
            {
                // A negative FirstUOMIndex means no units column; TSIndexUnits and TSUnits then
                // stay 0 and are sent to the server as they are.
                if (xVarTableView.FirstUOMIndex >= 0)
                {
                    TSIndexUnits = AOLSystemHelper.GetCfgTimeStampIndex("Units");
                    TSUnits = AOLSystemHelper.GetCfgTimeStampByIndex(TSIndexUnits);
                }
                // Tag arrays stay null when the view has no tag reference, and the null
                // arrTimestampTag is sent to the server by ref.
                if (xVarTableView.HasTagReference)
                {
                    sRts = GetIndexTimestampChangedArraysForTag(out arrIndexTag, out arrTimestampTag, out arrChangedTag);
                    if (sRts != "")
                    {
                        goto ExitLine;
                    }
                }
                // The model-list arrays are built on every call; only arrTimestampForModel is sent
                // to the server.
                sRts = AOLSystemHelper.GetArraysForModelList(out arrIndexForModel, out arrTimestampForModel, out arrChangedForModel);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // Layout: [0] 'Variable_Added', [1] 'Variable_Deleted', then one 'Variables_'
                // entry per data field. A view with fields A and B gives four keys:
                // Variable_Added, Variable_Deleted, Variables_A, Variables_B.
                sFieldNameForData = new string[xVarTableView.FieldNameListForData.Count + 2];
                sFieldNameForData[0] = "Variable_Added";
                sFieldNameForData[1] = "Variable_Deleted";
                for (int i = 0; i < xVarTableView.FieldNameListForData.Count; i++)
                {
                    sFieldNameForData[2 + i] = "Variables_" + xVarTableView.FieldNameListForData[i];
                }
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(sFieldNameForData,
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // bTestFlag is true when the cache already holds an ID order for iOrderIndex, and
                // it is sent with the request. sVIDs keeps this cached order if a later step
                // fails.
                sVIDs = this.TheProjInfo.theVarGroup.GetOrder(iOrderIndex);
                bTestFlag = (sVIDs.Length > 0);

                // The server updates arrTimestamp and TSUnits in place. sJournalRecord is the text
                // SetRSForAVariablesView applies below; RSUnits is the units table applied next.
                sRts = xTheConfig.GetRSForAVariablesView(sPw, xVarTableView.FirstUOMIndex,
                    xVarTableView.HasTagReference,
                    bTestFlag, iOrderIndex, xVarTableView.FieldNameListForData,
                    ref arrTimestamp, out sJournalRecord, ref TSUnits, out RSUnits,
                    ref arrTimestampTag, out RSFull, ref arrTimestampForModel,
                    out RSFlds, sClientFolder);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // Units are applied only when the view asked for them and a table came back;
                // UpdateUnitsAndTimestamp also stores TSUnits.
                if ((xVarTableView.FirstUOMIndex >= 0) && (RSUnits != null))
                {
                    sRts = this.UpdateUnitsAndTimestamp(TSIndexUnits, TSUnits, RSUnits);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }

                // An empty journal record leaves the variable group and variable timestamps as
                // they were, and the IDs are computed from the cache as it stands.
                if (string.IsNullOrEmpty(sJournalRecord))
                {
                    // bGetAllIDs bypasses the view's display rules and lists IDs in iOrderIndex
                    // order, filtered by iMIDFilter with the '*' pattern.
                    if (bGetAllIDs)
                    {
                        sRts = this.TheProjInfo.theVarGroup.GetOrderEx(iOrderIndex, iMIDFilter, "*", out sVIDs);
                        if (sRts != "")
                        {
                        }
                        goto Return_Line;
                    }

                    // Otherwise the view decides which IDs are shown, using the change, tag, units
                    // and model groups held in TheProjInfo.
                    sRts = this.TheProjInfo.theVarGroup.GetDisplayedIDs(xVarTableView,
                        iOrderIndex,
                        this.TheProjInfo.thePChangeGroup,
                        this.TheProjInfo.theTagGroup,
                        this.TheProjInfo.theUnitsGroup,
                        this.TheProjInfo.theModelGroup,
                        out sVIDs);
                    if (sRts != "")
                    {
                    }
                    goto Return_Line;
                }

                // Changed flags are derived only once a journal record is known to exist.
                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // The journal text and changed flags are applied to the variable group in the
                // requested order.
                sRts = this.TheProjInfo.theVarGroup.SetRSForAVariablesView(xVarTableView,
                    iOrderIndex, arrChanged, sJournalRecord);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // Timestamps are stored after the variable group accepted the journal, so a
                // failure there leaves them unchanged.
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex,
                    arrTimestamp, arrChanged);
                if (sRts != "")
                {
                    goto ExitLine;
                }
                // Same ID selection as in the empty-journal branch, now run on the updated cache.
                if (bGetAllIDs)
                {
                    sRts = this.TheProjInfo.theVarGroup.GetOrderEx(iOrderIndex, iMIDFilter, "*", out sVIDs);
                    if (sRts != "")
                    {
                    }
                    goto Return_Line;
                }

                sRts = this.TheProjInfo.theVarGroup.GetDisplayedIDs(xVarTableView, iOrderIndex,
                    this.TheProjInfo.thePChangeGroup,
                    this.TheProjInfo.theTagGroup,
                    this.TheProjInfo.theUnitsGroup,
                    this.TheProjInfo.theModelGroup, out sVIDs);
                if (sRts != "")
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        // Both labels lead to the same cleanup, which disposes only RSUnits.
        ExitLine:
        Return_Line:
            if (RSUnits != null)
            {
                RSUnits.Clear();
                RSUnits.Dispose();
                RSUnits = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        #endregion

        #region Tag Table related Routines

        /// <summary>
        /// Convenience overload that takes the field list and first units index from the view.
        /// xTagTableView must not be null here, because its properties are read before the call.
        /// </summary>
        public string GetRSForATagsView(IAOLConfig xTheConfig, string sPw, TagTableView xTagTableView,
            Int16 iOrderIndex, bool bGetAllIDs, out string sTIDs, string sClientFolder)
        {
            return GetRSForATagsView(xTheConfig, sPw,
                xTagTableView, xTagTableView.FieldNameListForData, xTagTableView.FirstUOMIndex, iOrderIndex, bGetAllIDs,
                out sTIDs, sClientFolder);        
        }
        /// <summary>
        /// Refreshes tag data for a tags grid, or for an explicit field list when the view is null,
        /// and returns the IDs to show in sTIDs. Runtime-only attributes are removed from the field
        /// list, and keys 'Tag_Added', 'Tag_Deleted' and 'Tags_' plus each field are built. The
        /// server returns changed rows as text in sTagInViews, which the tag group applies. ID
        /// selection then depends on bGetAllIDs, on whether any column filter is active, and on the
        /// view's tag types.
        /// </summary>
        public string GetRSForATagsView(IAOLConfig xTheConfig, string sPw, TagTableView xTagTableView,
            List<string> lstFieldNameForData, int iFirstUOMIndex, Int16 iOrderIndex, bool bGetAllIDs,
            out string sTIDs, string sClientFolder)
        {
            string sRts = "";
            DataTable RSFlds = null;
            bool bTestFlag;
            string[] sFieldNameForData;
            Int16[] arrIndex;
            double[] arrTimestamp;
            bool[] arrChanged;
            // With no units column these starting values are what the server receives for the
            // units slot and stamp.
            Int16 TSIndexUnits = -1;
            double TSUnits = -1.0e35;
            sTIDs = "";
            bool bHasExtFilter = false;
            string sTagInViews = string.Empty;
            string sExcludedTIDs = "";
            try
            {
                // Rebinds the parameter to a filtered copy, so the caller's list is not changed.
                // For example, with fields TagName and a runtime attribute listed in
                // TagRunTimeAttributeList, only TagName is sent.
                lstFieldNameForData = lstFieldNameForData.Where(i => !(AOLSystemHelper.TagRunTimeAttributeList.Contains(i))).ToList();
               
                // The units timestamp is read only when the field list includes a units column.
                if (iFirstUOMIndex >= 0)
                {
                    TSIndexUnits = AOLSystemHelper.GetCfgTimeStampIndex("Units");
                    TSUnits = AOLSystemHelper.GetCfgTimeStampByIndex(TSIndexUnits);
                }
                // Two fixed keys come first, so field i of the filtered list sits at position 2 +
                // i.
                sFieldNameForData = new string[lstFieldNameForData.Count + 2];
                sFieldNameForData[0] = "Tag_Added";
                sFieldNameForData[1] = "Tag_Deleted";
                for (int i = 0; i < lstFieldNameForData.Count; i++)
                {
                    sFieldNameForData[2 + i] = "Tags_" + lstFieldNameForData[i];
                }
                // Builds the three parallel arrays in the same key order as sFieldNameForData.
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(sFieldNameForData,
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // sTIDs holds the cached order until a later step replaces it, and bTestFlag tells
                // the server whether that order is non-empty.
                sTIDs = this.TheProjInfo.theTagGroup.GetOrder(iOrderIndex);
                bTestFlag = (sTIDs.Length > 0);

                // Server Side 
                sRts = xTheConfig.GetRSForATagsView(sPw, iFirstUOMIndex, bTestFlag,
                    lstFieldNameForData, ref arrTimestamp, iOrderIndex, out sTagInViews,
                    ref TSUnits, out RSFlds, sClientFolder);
                // Server errors stop here, before units or tags are applied.
                if (string.IsNullOrEmpty(sRts) == false)
                {
                    goto ExitLine;
                }

                // Units are applied from RSFlds when a units column was requested;
                // UpdateUnitsAndTimestamp also stores TSUnits.
                if ((iFirstUOMIndex >= 0) && (RSFlds != null))
                {
                    sRts = this.UpdateUnitsAndTimestamp(TSIndexUnits, TSUnits, RSFlds);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }

                // Client Side 
                if (xTagTableView != null)
                {
                    // One active column filter is enough to send ID selection through
                    // GetDisplayedIDs instead of GetOrderEx.
                    foreach (var filter in xTagTableView.DicFieldNameUFilter.Values)
                    {
                        if (filter.HasFilter)
                        {
                            bHasExtFilter = true;
                            break;
                        }
                    }
                }
                else
                {
                    // A null view has no filters or tag types, so all IDs are returned; this also
                    // keeps the later reads of xTagTableView.TagTypes unreachable when the view is
                    // null.
                    if (bGetAllIDs == false)
                    {
                        bGetAllIDs = true;
                    }
                }
                // sTagInViews is split on AOLConstants.StringArrayNewLine with empty entries
                // dropped. Only when more than one line remains are the changes applied and the
                // timestamps stored; with one line or none, the code goes straight to ID selection
                // below.
                if (sTagInViews.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.RemoveEmptyEntries).Length > 1)
                {
                    // Changed flags are derived only when there is text to apply.
                    sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }

                    // The filtered field list and changed flags tell the tag group which columns
                    // of the text to apply.
                    sRts = this.TheProjInfo.theTagGroup.SetRSForATagsView(lstFieldNameForData, iOrderIndex, arrChanged, sTagInViews);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }

                    // Stored only after the tag group accepted the text.
                    sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                    if (sRts != "")
                    {
                        goto ExitLine;
                    }
                    // All tags in iOrderIndex order, using TagTypeEnum.All and the '*' filter.
                    if (bGetAllIDs)
                    {
                        sRts = this.TheProjInfo.theTagGroup.GetOrderEx(iOrderIndex, (int)TagTypeEnum.All, "*", out sTIDs);
                        if (sRts != "")
                        {
                        }
                        goto ExitLine;
                    }

                    // Without column filters, tags are selected by the view's tag types alone.
                    // xTagTableView is non-null here, because a null view set bGetAllIDs above.
                    if (!bHasExtFilter)
                    {
                        // This overload also returns the IDs excluded because of their tag type.
                        sRts = this.TheProjInfo.theTagGroup.GetOrderEx(iOrderIndex, (int)xTagTableView.TagTypes,
                            "*", out sTIDs, out sExcludedTIDs);
                        if (sRts != "")
                        {
                            goto ExitLine;
                        }

                        // The set on the view is cleared first, so it holds only the exclusions
                        // from this call.
                        if (xTagTableView != null)
                        {
                            xTagTableView.HsExcludedTIDDueTagType.Clear();
                            // Each ID from splitting sExcludedTIDs on
                            // AOLConstants.CharArraySemicolon is added; an empty sExcludedTIDs
                            // splits into one empty string, which is added too.
                            foreach (string sTID in sExcludedTIDs.Split(AOLConstants.CharArraySemicolon))
                            {
                                xTagTableView.HsExcludedTIDDueTagType.Add(sTID);
                            }
                        }
                        goto ExitLine;
                    }

                    // Active column filters: the view computes the displayed IDs with the change,
                    // units and sections groups.
                    sRts = this.TheProjInfo.theTagGroup.GetDisplayedIDs(xTagTableView, iOrderIndex,
                        this.TheProjInfo.thePChangeGroup,
                        this.TheProjInfo.theUnitsGroup,
                        this.TheProjInfo.theSectionsGroup,
                        out sTIDs);
                    if (sRts != "")
                    {
                    }
                    goto ExitLine;
                }

                // The same three-way selection as above, reached when sTagInViews held no changes
                // to apply.
                if (bGetAllIDs)
                {
                    sRts = this.TheProjInfo.theTagGroup.GetOrderEx(iOrderIndex, (int)TagTypeEnum.All, "*", out sTIDs);
                    if (sRts != "")
                    {
                    }
                    goto ExitLine;
                }

                // As above, xTagTableView cannot be null here, because a null view set bGetAllIDs.
                if (!bHasExtFilter)
                {
                    sRts = this.TheProjInfo.theTagGroup.GetOrderEx(iOrderIndex, (int)xTagTableView.TagTypes,
                        "*", out sTIDs, out sExcludedTIDs);
                    if (sRts != "")
                    {
                        goto ExitLine;
                    }

                    if (xTagTableView != null)
                    {
                        xTagTableView.HsExcludedTIDDueTagType.Clear();
                        foreach (string sTID in sExcludedTIDs.Split(AOLConstants.CharArraySemicolon))
                        {
                            xTagTableView.HsExcludedTIDDueTagType.Add(sTID);
                        }
                    }                    
                }
                else
                {
                    // Column filters are active, so the view decides which IDs show.
                    sRts = this.TheProjInfo.theTagGroup.GetDisplayedIDs(xTagTableView, iOrderIndex,
                        this.TheProjInfo.thePChangeGroup,
                        this.TheProjInfo.theUnitsGroup,
                        this.TheProjInfo.theSectionsGroup,
                        out sTIDs);
                    if (sRts != "")
                    {
                    }
                }

            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        // RSFlds is the table used as the units table above; it is released here on every path.
        ExitLine:
            if (RSFlds != null)
            {
                RSFlds.Clear();
                RSFlds.Dispose();
                RSFlds = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes tag data for a list of field names without a grid. AddFieldNameList splits the
        /// input into data fields and units fields and finds the first units index. The field-list
        /// overload of GetRSForATagsView then runs with a null view, TAGS/TAGNAME order and all IDs
        /// requested, and the resulting ID list is discarded.
        /// </summary>
        public string GetRSForTagFields(IAOLConfig xTheConfig, string sPw, List<string> lstFieldNameIn, string sClientFolder)
        {
            string sRts = "";
            int iFirstUOMIndex = -1;
            List<string> lstFieldName, lstFieldNameNonEmpty;
            List<string> lstUOMFld = new List<string>();

            List<string> lstDataFld = new List<string>();

            Dictionary<string, ColumnFilter> dicFieldNameUFilter = new Dictionary<string, ColumnFilter>();
            try
            {
                // The data-field list and filter dictionary start empty and are filled through
                // ref; iFirstUOMIndex stays -1 when no units field is present.
                sRts = AOLSystemHelper.AddFieldNameList(lstFieldNameIn, TagTableView.m_hsUOMFieldName,
                    TableViewTypeEnum.Tags, out lstFieldName, out lstFieldNameNonEmpty,
                    ref lstDataFld, ref lstUOMFld, ref dicFieldNameUFilter, ref iFirstUOMIndex);
                if (sRts != "")
                {
                    goto Routin_End;
                }

                // Only the data fields are sent; the units fields are reflected through
                // iFirstUOMIndex.
                sRts = GetRSForATagsView(xTheConfig, sPw, null, lstDataFld, iFirstUOMIndex, 
                    AOLSystemHelper.GetOrderIndex("TAGS", "TAGNAME"), true, out _, sClientFolder);
                if (sRts != "")
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        Routin_End:
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        #endregion

        #region Specific Tag Routines

        /// <summary>
        /// Refreshes the tag-definition columns in the key list below and returns the tag IDs for
        /// the order, tag types and filter. The units timestamp is read on every call, and units
        /// are applied when the server sends a units table. With no tag table the IDs come from the
        /// cache through GetOrderEx. Otherwise SetTagDef applies the changed rows and produces the
        /// IDs, and the timestamps are stored last.
        /// </summary>
        public string GetTagDef(IAOLConfig xTheConfig, string sPw, Int16 iOrderIndex, short TagTypes,
            string sFilter, out string sTIDs)
        {
            string sRts = "";
            DataTable rs = null;
            DataTable RSUnits = null;
            sTIDs = "";
            try
            {
                bool bTestFlag;
                // The units slot and its stored timestamp are read up front because GetTagDef may
                // return units alongside the tag data.
                Int16 TSIndexUnits = AOLSystemHelper.GetCfgTimeStampIndex("Units");
                double TSUnits = AOLSystemHelper.GetCfgTimeStampByIndex(TSIndexUnits);
                Int16[] arrIndex;
                double[] arrTimestamp;
                bool[] arrChanged;

                // Twelve keys, each fixing one slot in the three parallel arrays; a key added here
                // becomes a new slot that the server and SetTagDef must also handle.
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(
                    new string[] {"Tag_Added", "Tag_Deleted", "Tags_TagName", "Tags_Description",
                        "Tags_UnitType", "Tags_SourceUnits", "Tags_DisplayUnits", "Tags_PhysicalTypeDisplayName",
                        "Tags_TagType", "Tags_OutPutToIMD", "Tags_ValueDataType", "Tags_DcsImsUnits"
                    },
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // sTIDs holds the cached order if a later step fails before it is replaced.
                sTIDs = this.TheProjInfo.theTagGroup.GetOrder(iOrderIndex);
                bTestFlag = (sTIDs.Length > 0);

                // The server updates arrTimestamp and TSUnits in place and returns up to two
                // tables.
                sRts = xTheConfig.GetTagDef(sPw, bTestFlag, ref arrTimestamp, iOrderIndex, out rs, ref TSUnits, out RSUnits);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // Units are applied before the tag rows, so unit-related tag fields can resolve
                // against the current units group.
                if (RSUnits != null)
                {
                    sRts = this.UpdateUnitsAndTimestamp(TSIndexUnits, TSUnits, RSUnits);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }

                // With no tag table the cache is used as it is, and only the ID list is recomputed
                // for the types and filter.
                if (rs == null)
                {
                    sRts = this.TheProjInfo.theTagGroup.GetOrderEx(iOrderIndex, (int)TagTypes,
                        sFilter, out sTIDs);
                    goto ExitLine;
                }

                // Flags are derived from the timestamps the server just returned.
                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // SetTagDef applies the rows and produces the filtered, ordered ID list in one
                // call.
                sRts = this.TheProjInfo.theTagGroup.SetTagDef(iOrderIndex, TagTypes, sFilter,
                    arrChanged, rs, out sTIDs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // Runs only after SetTagDef succeeded.
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                }

            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (RSUnits != null)
            {
                RSUnits.Clear();
                RSUnits.Dispose();
                RSUnits = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Service-only overload; passes a null SqlConnection.
        /// </summary>
        public string GetFormula(IAOLConfig xTheConfig, string sPw, Int16 iOrderIndex, short TagTypes,
            string sFilter, out string sTIDs)
        {
            return GetFormula(xTheConfig, null, sPw, iOrderIndex, TagTypes, sFilter, out sTIDs);
        }

        /// <summary>
        /// Direct-database overload; passes a null IAOLConfig so the SQLDBUtils path is taken.
        /// </summary>
        public string GetFormula(SqlConnection cn, string sPw, Int16 iOrderIndex, short TagTypes,
            string sFilter, out string sTIDs)
        {
            return GetFormula(null, cn, sPw, iOrderIndex, TagTypes, sFilter, out sTIDs);
        }

        /// <summary>
        /// Refreshes the formula columns of the tag cache and returns the IDs for the order, types
        /// and filter. Rows come from the config service when xTheConfig is given and otherwise
        /// from SQLDBUtils over cn; if both are given, the service is used. The rest follows the
        /// same path as GetTagDef: cache fallback on a null table, otherwise flags, SetFormula,
        /// then timestamps.
        /// </summary>
        public string GetFormula(IAOLConfig xTheConfig, SqlConnection cn, string sPw, Int16 iOrderIndex, 
            short TagTypes,
            string sFilter, out string sTIDs)
        {
            string sRts = "";
            DataTable rs = null;
            sTIDs = "";
            try
            {
                bool bTestFlag;
                Int16[] arrIndex;
                double[] arrTimestamp;
                bool[] arrChanged;

                // Six keys covering added and deleted tags plus name, formula, type and
                // description; key order fixes array positions.
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(
                    new string[] {"Tag_Added", "Tag_Deleted", "Tags_TagName", "Tags_Formula", "Tags_TagType", "Tags_Description"},
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sTIDs = this.TheProjInfo.theTagGroup.GetOrder(iOrderIndex);
                bTestFlag = (sTIDs.Length > 0);

                // The service object takes priority; cn is read only when xTheConfig is null.
                if (xTheConfig != null)
                {
                    sRts = xTheConfig.GetFormula(sPw, bTestFlag, ref arrTimestamp, iOrderIndex, out rs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                else
                {
                    // Same arguments as the service call, with the SqlConnection in front of them.
                    sRts = SQLDBUtils.GetFormula(cn, sPw, bTestFlag, ref arrTimestamp, iOrderIndex, out rs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }

                // No table: IDs are recomputed from the cache and nothing is applied.
                if (rs == null)
                {
                    sRts = this.TheProjInfo.theTagGroup.GetOrderEx(iOrderIndex, (int)TagTypes,
                        sFilter, out sTIDs);
                    goto ExitLine;
                }

                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sRts = this.TheProjInfo.theTagGroup.SetFormula(iOrderIndex, TagTypes, sFilter,
                    arrChanged, rs, out sTIDs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Service-only overload; passes a null SqlConnection.
        /// </summary>
        public string GetCimIO(IAOLConfig xTheConfig, string sPw, Int16 iOrderIndex, short TagTypes,
            string sFilter, out string sTIDs)
        {
            return GetCimIO(xTheConfig, null, sPw, iOrderIndex, TagTypes,
                sFilter, out sTIDs);
        }

        /// <summary>
        /// Direct-database overload; passes a null IAOLConfig so SQLDBUtils is used.
        /// </summary>
        public string GetCimIO(SqlConnection cn, string sPw, Int16 iOrderIndex, short TagTypes,
            string sFilter, out string sTIDs)
        {
            return GetCimIO(null, cn, sPw, iOrderIndex, TagTypes,
                sFilter, out sTIDs);
        }

        /// <summary>
        /// Refreshes the CimIO-related tag columns listed below and returns the IDs for the order,
        /// types and filter. It uses the service when xTheConfig is given, otherwise SQLDBUtils
        /// over cn, and then follows the same path as GetFormula: cache fallback on a null table,
        /// otherwise flags, SetCimIO and the timestamp store.
        /// </summary>
        public string GetCimIO(IAOLConfig xTheConfig, SqlConnection cn, string sPw, Int16 iOrderIndex, 
            short TagTypes, string sFilter, out string sTIDs)
        {
            string sRts = "";
            DataTable rs = null;
            sTIDs = "";
            try
            {
                bool bTestFlag;
                Int16[] arrIndex;
                double[] arrTimestamp;
                bool[] arrChanged;

                // Nineteen keys; each fixes a slot shared by arrIndex, arrTimestamp and
                // arrChanged, which SetCimIO reads by position.
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(
                    new string[] {"Tag_Added", "Tag_Deleted", "Tags_TagName", "Tags_CIMIODevice",
                        "Tags_CIMIOSource", "Tags_CIMIOUnit", "Tags_CIMIOFormat", "Tags_TestValue",
                        "Tags_TestValueStatus", "Tags_TagType", "Tags_OutPutToIMD",
                        "Tags_ValueDataType", "Tags_Validated", "Tags_ValidationOption", "Tags_Description",
                        "Tags_TestValueString", "Tags_DataSource", "Tags_UseDSForOnline",
                        "Tags_ADSAValidated"
                    },
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sTIDs = this.TheProjInfo.theTagGroup.GetOrder(iOrderIndex);
                bTestFlag = (sTIDs.Length > 0);

                // The service object takes priority; cn is read only when xTheConfig is null.
                if (xTheConfig != null)
                {
                    sRts = xTheConfig.GetCimIO(sPw, bTestFlag, ref arrTimestamp, iOrderIndex, out rs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                else
                {
                    sRts = SQLDBUtils.GetCimIO(cn, sPw, bTestFlag, ref arrTimestamp, iOrderIndex, out rs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                // No table: the cache is used as it is and only the ID list is recomputed.
                if (rs == null)
                {
                    sRts = this.TheProjInfo.theTagGroup.GetOrderEx(iOrderIndex, (int)TagTypes,
                        sFilter, out sTIDs);
                    goto ExitLine;
                }

                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sRts = this.TheProjInfo.theTagGroup.SetCimIO(iOrderIndex, TagTypes, sFilter,
                    arrChanged, rs, out sTIDs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                }

            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes the average-period and frozen-value columns of the tag cache and returns IDs
        /// for the order, types and filter. It works only through the config service, with the same
        /// path as GetFormula: cache fallback on a null table, otherwise flags,
        /// SetTagAveragePeriodCheckFrozen, then timestamps.
        /// </summary>
        public string GetTagAveragePeriodCheckFrozen(IAOLConfig xTheConfig, string sPw, Int16 iOrderIndex,
            short TagTypes, string sFilter, out string sTIDs)
        {
            string sRts = "";
            DataTable rs = null;
            sTIDs = "";
            try
            {
                bool bTestFlag;
                Int16[] arrIndex;
                double[] arrTimestamp;
                bool[] arrChanged;

                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(
                    new string[] {"Tag_Added", "Tag_Deleted", "Tags_TagName", "Tags_AveragePeriod",
                        "Tags_BadFlagFrozenValues"
                    },
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sTIDs = this.TheProjInfo.theTagGroup.GetOrder(iOrderIndex);
                bTestFlag = (sTIDs.Length > 0);

                // xTheConfig is dereferenced directly; a null object throws, and the catch turns
                // that into the returned text.
                sRts = xTheConfig.GetTagAveragePeriodCheckFrozen(sPw, bTestFlag, ref arrTimestamp,
                    iOrderIndex, out rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                if (rs == null)
                {
                    sRts = this.TheProjInfo.theTagGroup.GetOrderEx(iOrderIndex, (int)TagTypes,
                        sFilter, out sTIDs);
                    goto ExitLine;
                }

                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sRts = this.TheProjInfo.theTagGroup.SetTagAveragePeriodCheckFrozen(iOrderIndex, TagTypes, sFilter,
                    arrChanged, rs, out sTIDs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Applies a custom-units table to the units group and stores dTimestamp at slot iIndex
        /// only if that succeeds. A null table returns empty without storing the timestamp, so the
        /// slot keeps its old value. GetRSForAVariablesView, GetRSForATagsView, GetTagDef and
        /// GetAllUnits share this step.
        /// </summary>
        public string UpdateUnitsAndTimestamp(short iIndex, double dTimestamp, DataTable rs)
        {
            string sRts = "";
            try
            {
                // A null table is not an error here; callers pass through whatever the server
                // returned.
                if (rs == null)
                {
                    goto ExitLine;
                }

                // Reads the field directly; it refers to the same ProjInfo the property returns.
                sRts = this.m_TheProjInfo.theUnitsGroup.SetCustomUnits(rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // The timestamp advances only after SetCustomUnits reported no error.
                AOLSystemHelper.SetCfgTimeStampByIndex(iIndex, dTimestamp);
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes units and their ordering, and optionally returns 'TypeID_UID' pairs in the
        /// cached order. It reads the stored units timestamp and the cached order, s1 for types and
        /// s2 for UIDs, and builds an ORDER BY from iOrderIndex. The server returns the ordered ID
        /// table and the custom-units table; the units are applied, and the new order is stored and
        /// read back. The ID string is built only after cleanup, from the order read back.
        /// </summary>
        public string GetAllUnits(IAOLConfig xTheConfig, string sPw, Int16 iOrderIndex, bool bNeedIDs,
            out string sIDs)
        {
            string sRts = "";
            Int16 TSIndexUnits;
            double TSUnits;
            bool bTestFlag;
            string sSQL;
            DataTable rsUnits = null;
            DataTable RSUnits = null;
            string[] arrUnitsType, arrUID, s;

            string s1 = "", s2 = "";
            sIDs = "";
            try
            {
                // The units slot and its stored stamp are read first and sent with the request.
                TSIndexUnits = AOLSystemHelper.GetCfgTimeStampIndex("Units");
                TSUnits = AOLSystemHelper.GetCfgTimeStampByIndex(TSIndexUnits);
                // The cached order decides bTestFlag below; s1 and s2 are also the fallback source
                // for IDs when the server returns no ordered table.
                this.TheProjInfo.theUnitsGroup.GetOrder(iOrderIndex, out s1, out s2);
                // Only the ORDER BY tail changes with iOrderIndex; this base query joins each unit
                // to its type.
                sSQL = "SELECT UID, TypeID FROM Units INNER JOIN UnitsTypes ON Units.TypeID = UnitsTypes.ID ORDER BY ";
                // Each branch compares against an index looked up by table and column name, so
                // iOrderIndex must come from AOLSystemHelper.GetOrderIndex.
                if (iOrderIndex == AOLSystemHelper.GetOrderIndex("AllUnits", "UID"))
                {
                    sSQL += "UID, Units.Name";
                }
                else if (iOrderIndex == AOLSystemHelper.GetOrderIndex("AllUnits", "Name"))
                {
                    sSQL += "Units.Name, UnitsType";
                }
                else if (iOrderIndex == AOLSystemHelper.GetOrderIndex("AllUnits", "TypeID"))
                {
                    sSQL += "UnitsType, Units.Name";
                }
                else if (iOrderIndex == AOLSystemHelper.GetOrderIndex("Units", "Factor"))
                {
                    sSQL += "Factor, UnitsType";
                }
                else if (iOrderIndex == AOLSystemHelper.GetOrderIndex("AllUnits", "Offset"))
                {
                    sSQL += "Offset, UnitsType";
                }
                else if (iOrderIndex == AOLSystemHelper.GetOrderIndex("AllUnits", "IsBaseUnits"))
                {
                    sSQL += "IsBaseUnits, UnitsType, Units.Name";
                }
                else if (iOrderIndex == AOLSystemHelper.GetOrderIndex("AllUnits", "Removable"))
                {
                    sSQL += "Units.Removable, UnitsType, Units.Name";
                }
                else
                {
                    // An index that matches no branch returns a localized error before any server
                    // call.
                    sRts = string.Format(AOLLocalization.Properties.Resources.UnknownSortingOrderIOrder, iOrderIndex.ToString());
                }
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // The server is told the cache already has an order only when both the type list
                // and the UID list are non-empty.
                bTestFlag = ((s1.Length > 0) && (s2.Length > 0));
                // TSUnits is passed by ref and may be advanced; rsUnits carries the ordered IDs
                // and RSUnits the custom units.
                sRts = xTheConfig.GetAllUnits(sPw, bTestFlag, sSQL, out rsUnits, out RSUnits,
                    ref TSUnits);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // Called even when RSUnits is null; it then returns empty and TSUnits is not
                // stored.
                sRts = this.UpdateUnitsAndTimestamp(TSIndexUnits, TSUnits, RSUnits);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // No ordered table: the cached order in s1 and s2 is left as it was and used for
                // IDs below.
                if (rsUnits == null)
                {
                    goto ExitLine;
                }

                // Both arrays are sized by row count and filled position by position, so
                // arrUnitsType[i] and arrUID[i] come from the same row.
                arrUnitsType = new string[rsUnits.Rows.Count];
                arrUID = new string[rsUnits.Rows.Count];

                // An Int16 counter; past 32767 rows it wraps negative and the array write throws,
                // which the catch turns into the result.
                Int16 i = 0;
                foreach (DataRow r in rsUnits.Rows)
                {
                    arrUnitsType[i] = r["TypeID"].ToString();
                    arrUID[i] = r["UID"].ToString();
                    i++;
                }

                // Stores the new order in the units group for this order index.
                this.TheProjInfo.theUnitsGroup.SetOrder(iOrderIndex, arrUnitsType, arrUID);
                // Reads the order back so s1 and s2 reflect what the units group stored before the
                // ID list is built.
                this.TheProjInfo.theUnitsGroup.GetOrder(iOrderIndex, out s1, out s2);
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rsUnits != null)
            {
                rsUnits.Clear();
                rsUnits.Dispose();
                rsUnits = null;
            }
            if (RSUnits != null)
            {
                RSUnits.Clear();
                RSUnits.Dispose();
                RSUnits = null;
            }

            // IDs are built only on success, when the caller asked for them and when both order
            // strings are non-empty.
            if ((bNeedIDs == true) && (sRts.Length == 0)
                 && (s1.Length > 0) && (s2.Length > 0))
            {
                // Separate try, because the main try has already finished. If s2 splits into fewer
                // entries than s1, the loop throws IndexOutOfRange and the message becomes the
                // result.
                try
                {
                    // Example: types 3, 3, 5 with UIDs 10, 11, 20 give 3_10, 3_11 and 5_20, joined
                    // with AOLConstants.StringSemicolon.
                    arrUnitsType = s1.Split(AOLConstants.CharArraySemicolon);
                    arrUID = s2.Split(AOLConstants.CharArraySemicolon);
                    s = new string[arrUnitsType.Length];
                    for (int i = 0; i < arrUnitsType.Length; i++)
                    {
                        s[i] = arrUnitsType[i] + "_" + arrUID[i];
                    }
                    sIDs = string.Join(AOLConstants.StringSemicolon, s);
                }
                catch (Exception e)
                {
                    sRts = e.Message + "\r\n" + e.StackTrace;
                }
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        #endregion

        #region Retriving data and Saving to folders

        /// <summary>
        /// Rewrites every global formula in textTags with the 'I2S' conversion and writes each
        /// result back with its own UPDATE statement. Rows come from the config service when
        /// xTheConfigObj is given, otherwise from xTheDCom with the database path and name.
        /// Conversion uses the cached tag group in the first case and the two name and TID
        /// delegates in the second. Any conversion error stops the method before any UPDATE runs.
        /// </summary>
        public string FormulaI2SInTextTable(IAOLConfig xTheConfigObj, IAOLDCom xTheDCom, string sPw, 
            string sConfigMDBPathName, string sConfigDBNameU, GetTagNameFromTIDDelegate xGetTagNameFromTID,
            GetTIDFromTagNameDelegate xGetTIDFromTagName)
        {
            string sRts = "";
            DataTable rs = null;
            string sSQL, sTxt, sCleanedUp;
            string sNewFormula = "";
            TagGroup xTagGroup = null;
            string[] arrSQL;
            List<string> lstSQL = null;
            try
            {
                // Selects only rows whose TagType equals the GBLFORMULA constant and whose Formula
                // is not NULL.
                sSQL = "SELECT TID, Formula FROM textTags WHERE TagType = "
                     + ((short)(TagTypeConst.GBLFORMULA)).ToString() + " AND (NOT Formula IS NULL)";
                // The service object decides the path here and again for conversion and for the
                // writes.
                if (xTheConfigObj != null)
                {
                    // Uses the Pw property; sPw is used only on the xTheDCom path.
                    sRts = xTheConfigObj.GetCliRS(Pw, sSQL, out rs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                else
                {
                    // The DCom path needs the database path and name for both the read and the
                    // writes.
                    sRts = xTheDCom.GetCliRS(sPw, sConfigMDBPathName, sConfigDBNameU, sSQL, out rs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }

                // No matching rows: nothing is written and the result is empty.
                if (rs.Rows.Count <= 0)
                {
                    goto ExitLine;
                }

                lstSQL = new List<string>();

                // The cached tag group is used only on the service path; on the DCom path
                // xTagGroup stays null and the static converter is used instead.
                if (xTheConfigObj != null)
                {
                    xTagGroup = this.TheProjInfo.theTagGroup;
                }
                // Statements are collected first and sent in one batch after the loop, so a
                // conversion failure part way through writes nothing.
                foreach (DataRow r in rs.Rows)
                {
                    // A DBNull formula converts as an empty string.
                    if (r["Formula"] == System.DBNull.Value)
                    {
                        sTxt = "";
                    }
                    else
                    {
                        sTxt = r["Formula"].ToString();
                    }
                    // The trailing false is passed to both converters in the same position.
                    if (xTheConfigObj != null)
                    {
                        sRts = xTagGroup.ConvertFormu("I2S", sTxt,
                            out sNewFormula, false);
                        if (sRts.Length > 0)
                        {
                            goto ExitLine;
                        }
                    }
                    else
                    {
                        // The static converter resolves names and TIDs through the caller's
                        // delegates instead of the cache.
                        sRts = TagGroup.ConvertFormula("I2S", sTxt,
                            xGetTagNameFromTID, xGetTIDFromTagName, out sNewFormula, false);
                        if (sRts.Length > 0)
                        {
                            goto ExitLine;
                        }
                    }
                    // Doubling quotes keeps the text inside the SQL literal: a formula A'B is
                    // written as 'A''B'.
                    sCleanedUp = sNewFormula.Replace("'", "''");
                    // An empty conversion still issues an UPDATE, setting Formula to an empty
                    // string.
                    if (sCleanedUp.Length == 0)
                    {
                        lstSQL.Add("UPDATE textTags SET Formula = '' WHERE TID = " + r["TID"].ToString());
                    }
                    else
                    {
                        lstSQL.Add("UPDATE textTags SET Formula = '" + sCleanedUp + "' WHERE TID = "
                            + r["TID"].ToString());
                    }
                }

                // Released before the writes; setting rs to null makes the ExitLine cleanup skip
                // it.
                if (rs != null)
                {
                    rs.Clear();
                    rs.Dispose();
                    rs = null;
                }

                // All statements go in one call on whichever path is used.
                arrSQL = lstSQL.ToArray();
                // Three write paths: the config service, the DCom object with only the path when
                // no database name is given, or the DCom object with both path and name.
                if (xTheConfigObj != null)
                {
                    sRts = xTheConfigObj.ExecuteCommands(Pw, arrSQL);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                else if (string.IsNullOrEmpty(sConfigDBNameU))
                {
                    // Chosen when sConfigDBNameU is null or empty.
                    sRts = xTheDCom.ExecuteCommands(sPw, sConfigMDBPathName, arrSQL);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                else
                {
                    sRts = xTheDCom.ExecuteCommands(sPw, sConfigMDBPathName, sConfigDBNameU, arrSQL);
                    if (sRts.Length > 0)
                    {
                    }
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                     + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Exports one configuration table to a delimited text file. It builds a schema text with a
        /// '[table.txt]' section, header flag, format, Unicode character set and one ColN line per
        /// field whose name and type are both present. In the same pass it quotes each field name
        /// for a header line and brackets the names in arrFld. It then builds the SELECT and hands
        /// everything to Table2TxtFile on the config service or the DCom object, depending on the
        /// export type.
        /// </summary>
        public string TextTable2File(ProjectExportTypeEnum iExportType, int iBuildNumber,
            IAOLConfig xTheConfigObj, IAOLDCom xTheDCom, string sPw, 
            string sConfigMDBPathName, string sConfigDBNameU,
            string sWorkDir, string TableQueryName, string sDelimiter, ref string[] arrFld, string[] arrDType,
            string sFrom, string sOrder, string sWhere)
        {

            string sRts = "";
            string sSQL = "";
            List<string> lstAll = null;
            string sTxtSpec = "";
            string sWithDelimiters = string.Empty;
            List<string> lstWithDelimiters = new List<string>();
            try
            {
                // The schema lines are joined with CRLF below into sWithDelimiters.
                lstAll = new List<string>();
                lstAll.Add("[" + TableQueryName + ".txt]");
                lstAll.Add("ColNameHeader = True");
                // Comma and tab get named formats; any other delimiter, such as ';', becomes
                // 'Format = Delimited(;)'.
                if (sDelimiter.Equals(",", StringComparison.InvariantCultureIgnoreCase))
                {
                    lstAll.Add("Format = CSVDelimited");
                }
                else if (sDelimiter.Equals("\t", StringComparison.InvariantCultureIgnoreCase))
                {
                    lstAll.Add("Format = TabDelimited");
                }
                else
                {
                    lstAll.Add("Format = Delimited(" + sDelimiter + ")");
                }
                // Declared Unicode for every export from this method.
                lstAll.Add("CharacterSet = Unicode");

                Int32 iSucc = 0;
                // Loops over arrDType's length, so arrFld must be at least that long. Column
                // numbers follow array position: with field types at positions 0 and 2 and null at
                // 1, the lines are Col1 and Col3.
                for (int i = 0; i < arrDType.Length; i++)
                {
                    // An entry is skipped if either the name or the type is null.
                    if ((arrDType[i] != null) && (arrFld[i] != null))
                    {
                        lstAll.Add("Col" + (i + 1).ToString() + "=" + arrFld[i] + " " + arrDType[i]);
                        lstWithDelimiters.Add(StringUtils.AddDoubleQuoteToLeftAndRight(arrFld[i]));
                        // Brackets are written into the caller's array, which is passed by ref, so
                        // the caller sees names like [TagName] afterwards.
                        arrFld[i] = "[" + arrFld[i] + "]";
                        iSucc++;
                    }
                }
                // When some entries were skipped, arrFld is replaced through ref with a new array
                // holding only its non-null entries.
                if (iSucc != arrFld.Length)
                {
                    List<string> iList = arrFld.ToList();
                    if (iList.Contains(null))
                    {
                        iList.RemoveAll(item => item == null);
                    }
                    arrFld = null;
                    arrFld = new string[iSucc];
                    arrFld = iList.ToArray();

                    iList = arrDType.ToList();
                    arrDType = new string[iSucc];
                    arrDType = iList.ToArray();
                }

                // Schema lines are joined with CRLF into the text passed to Table2TxtFile.
                sWithDelimiters = string.Join("\r\n", lstAll);

                // Units and UnitsTypes export only rows with Removable non-zero, read from the
                // 'text' prefixed table, and sFrom is not used for them.
                if ((TableQueryName.Equals("Units", StringComparison.InvariantCultureIgnoreCase)) ||
                    (TableQueryName.Equals("UnitsTypes", StringComparison.InvariantCultureIgnoreCase)))
                {
                    sSQL = "SELECT " + string.Join(", ", arrFld) + " FROM "
                        + string.Format("[BBBBB].[dbo].[{0}]", "text" + TableQueryName) + " WHERE ";
                    sSQL = sSQL + "[Removable] <> 0 ";
                }
                else if (sFrom.Length == 0)
                {
                    // Data-conditioning run input leaves out tags whose TagType is LOCAL; other
                    // exports of Tags take all rows.
                    if (TableQueryName.Equals("Tags", StringComparison.InvariantCultureIgnoreCase) && (iExportType == ProjectExportTypeEnum.DataConditioningRunInput))
                    {
                        sSQL = "SELECT " + string.Join(", ", arrFld) + " FROM " 
                            + string.Format("[BBBBB].[dbo].[{0}]", "text" + TableQueryName) +
                            " WHERE TagType <> "
                            + ((short)TagTypeConst.LOCAL).ToString();
                    }
                    else
                    {
                        sSQL = "SELECT " + string.Join(", ", arrFld) + " FROM " + string.Format(
                                "[BBBBB].[dbo].[{0}]", "text" + TableQueryName);
                    }
                }
                else
                {
                    // A caller-supplied FROM clause must start with its own leading space and FROM
                    // keyword, since it is appended directly after the field list.
                    sSQL = "SELECT " + string.Join(", ", arrFld) + sFrom;
                }

                // sWhere and sOrder are alternatives: when sWhere is non-empty, sOrder is not
                // appended. Each needs its own leading space, as TextTables2Files supplies with '
                // ORDER BY '.
                if (sWhere.Length > 0)
                {
                    sSQL = sSQL + sWhere;
                }
                else if (sOrder.Length > 0)
                {
                    sSQL = sSQL + sOrder;
                }

                // The header line joins the quoted names with the same delimiter the schema
                // declares.
                sTxtSpec = string.Join(sDelimiter, lstWithDelimiters);
                // Current-version project, data-conditioning and model-run exports go through
                // xTheConfigObj; all other export types use xTheDCom with the database path and
                // name.
                switch (iExportType)
                {
                    case (ProjectExportTypeEnum.EntireProjectFromCurrentVersion):
                    case (ProjectExportTypeEnum.DataConditioningRunInput):
                    case (ProjectExportTypeEnum.ModelRunInput):
                        sRts = xTheConfigObj.Table2TxtFile(sPw, TableQueryName, sWithDelimiters, sSQL, 
                            sWorkDir, sTxtSpec);
                        if (sRts.Length > 0)
                        {
                            goto ExitLine;
                        }
                        break;
                    default:
                        sRts = xTheDCom.Table2TxtFile(sPw, sConfigMDBPathName, sConfigDBNameU, TableQueryName, 
                            sWithDelimiters, sSQL, sWorkDir, sTxtSpec);
                        if (sRts.Length > 0)
                        {
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                     + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Exports the configuration tables chosen by export type to text files in sWorkDir. The
        /// table list comes from AOLSystemHelper by export type, and tables absent in fOldVersion
        /// are skipped. For each table it gets the field names and types, removes fields older
        /// builds lack, and for automigration and run-input exports filters the fields against the
        /// matching dictionary. It then chooses the export order and calls TextTable2File. Any
        /// error stops the loop and returns.
        /// </summary>
        public string TextTables2Files(ProjectExportTypeEnum iExportType, int iBuildNumberOld,
            IAOLConfig xTheConfigObj, float fOldVersion, IAOLDCom xTheDCom, string sPw, 
            string sConfigMDBPathName, string sConfigDBNameU,
            string sWorkDir, Dictionary<string, string> dicFieldSetup, Dictionary<string, string> dicFieldModels,
            Dictionary<string, string> dicFieldTags, Dictionary<string, string> dicFieldVariables,
            Dictionary<string, string> dicFieldUnitsTypes, Dictionary<string, string> dicFieldUnits,
            Dictionary<string, string> dicFieldDCRuns, Dictionary<string, string> dicFieldCaseScripts,
            Dictionary<string, string> dicFieldReadSupScripts, Dictionary<string, string> dicFieldJournals,
            Dictionary<string, string> dicFieldXFiles, string sDelimiter, string sWhereModelNameEqual,
            string sWhereVariableTypeEqual)
        {
            string sRts = "";
            string[] arrTN, sFieldType, arrFld;
            string sOrderIndex = "";
            try
            {
                // Data-conditioning and model-run input each have their own table list; every
                // other type uses the full config table list.
                if (iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                {
                    sRts = AOLSystemHelper.GetConfigTablesForDumpDCRunInput(out arrTN);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                else if (iExportType == ProjectExportTypeEnum.ModelRunInput)
                {
                    sRts = AOLSystemHelper.GetConfigTablesForDumpModelRunInput(out arrTN);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                else
                {
                    sRts = AOLSystemHelper.GetConfigTables(out arrTN);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }

                string sTableNameInUpper;
                int i;
                // i is declared outside the loop but is used only inside it.
                for (i = 0; i < arrTN.Length; i++)
                {
                    // Tables that did not exist in the old version are skipped entirely: no field
                    // lookup and no file.
                    if (AOLSystemHelper.TableExistsForGivenVersion(fOldVersion, arrTN[i]))
                    {
                        // arrFld and sFieldType are parallel and pass through the steps below by
                        // ref, so each removal must shorten both together.
                        sRts = AOLSystemHelper.GetTextTableFlds(arrTN[i], out sFieldType, out arrFld);
                        if (sRts != "")
                        {
                            goto ExitLine;
                        }
                        // Upper-casing lets the comparisons and the switch below match regardless
                        // of how the table name is cased.
                        sTableNameInUpper = arrTN[i].ToUpper();
                        if ((sTableNameInUpper == "PATTERNTAGS") || (sTableNameInUpper == "PATTERNMATCHS"))
                        {
                            // Builds strictly between the two migration build numbers get the Name
                            // field removed from PatternTags and PatternMatchs; the same range
                            // later forces the order 'TID, PATTERNID'.
                            if ((iBuildNumberOld > CurVerMigrationUtils.m_BuildNumber_Add_MinOverallTolerance) &&
                                (iBuildNumberOld < CurVerMigrationUtils.m_BuildNumber_Add_NameField_To_PatternTagsMatchs))
                            {
                                sRts = StringUtils.RemoveNameFromArrays(ref arrFld, ref sFieldType);
                                if (sRts != "")
                                {
                                    goto ExitLine;
                                }
                            }
                        }
                        else if (sTableNameInUpper == "TrainingObjects".ToUpper())
                        {
                            // Builds before the ValidWeight/NumTry/TryCycle build have those three
                            // fields removed from TrainingObjects.
                            if (iBuildNumberOld < CurVerMigrationUtils.m_BuildNumber_Add_ValidWeight_NumTry_TryCycle)
                            {
                                sRts = SQLDBUtils.RemoveNonExistentFieldsForATable(new string[] { "ValidWeight", "NumTry", "TryCycle" }, 
                                    ref arrFld, ref sFieldType);
                                if (sRts != "")
                                {
                                    goto ExitLine;
                                }
                            }
                        }
                        // Filtering against the dictionaries applies only to automigration and the
                        // two run-input exports.
                        if ((iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration) ||
                            (iExportType == ProjectExportTypeEnum.DataConditioningRunInput) ||
                            (iExportType == ProjectExportTypeEnum.ModelRunInput))
                        {
                            switch (sTableNameInUpper)
                            {
                                case "SETUP":
                                    sRts = SQLDBUtils.RemoveNonExistentFields(dicFieldSetup, ref arrFld, ref sFieldType);
                                    if (sRts != "")
                                    {
                                        goto ExitLine;
                                    }
                                    break;
                                case "MODELS":
                                    sRts = SQLDBUtils.RemoveNonExistentFields(dicFieldModels, ref arrFld, ref sFieldType);
                                    if (sRts != "")
                                    {
                                        goto ExitLine;
                                    }
                                    break;
                                case "TAGS":
                                    sRts = SQLDBUtils.RemoveNonExistentFields(dicFieldTags, ref arrFld, ref sFieldType);
                                    if (sRts != "")
                                    {
                                        goto ExitLine;
                                    }
                                    // After filtering, versions below 36 export TestValue and
                                    // ManualInputValue with the type Text, matched
                                    // case-insensitively.
                                    if (fOldVersion < 36)
                                    {
                                        for (int j = 0; j < arrFld.Length; j++)
                                        {
                                            if (arrFld[j].Equals("TestValue", StringComparison.InvariantCultureIgnoreCase)
                                                || arrFld[j].Equals("ManualInputValue", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                sFieldType[j] = "Text";
                                            }
                                        }
                                    }
                                    break;
                                case "VARIABLES":
                                    sRts = SQLDBUtils.RemoveNonExistentFields(dicFieldVariables, ref arrFld, ref sFieldType);
                                    if (sRts != "")
                                    {
                                        goto ExitLine;
                                    }
                                    break;
                                case "UNITSTYPES":
                                    // For data-conditioning input this table skips dictionary
                                    // filtering and jumps to ExitLine1, where it is still exported
                                    // with its unfiltered fields; the same applies to the other
                                    // tables below that use ExitLine1.
                                    if (iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                                    {
                                        goto ExitLine1;
                                    }
                                    sRts = SQLDBUtils.RemoveNonExistentFields(dicFieldUnitsTypes, ref arrFld, ref sFieldType);
                                    if (sRts != "")
                                    {
                                        goto ExitLine;
                                    }
                                    break;
                                case "UNITS":
                                    if (iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                                    {
                                        goto ExitLine1;
                                    }
                                    sRts = SQLDBUtils.RemoveNonExistentFields(dicFieldUnits, ref arrFld, ref sFieldType);
                                    if (sRts != "")
                                    {
                                        goto ExitLine;
                                    }
                                    break;
                                case "DCRUNS":
                                    if (iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                                    {
                                        goto ExitLine1;
                                    }
                                    sRts = SQLDBUtils.RemoveNonExistentFields(dicFieldDCRuns, ref arrFld, ref sFieldType);
                                    if (sRts != "")
                                    {
                                        goto ExitLine;
                                    }
                                    break;
                                case "CASESCRIPTS":
                                    if (iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                                    {
                                        goto ExitLine1;
                                    }
                                    sRts = SQLDBUtils.RemoveNonExistentFields(dicFieldCaseScripts, ref arrFld, ref sFieldType);
                                    if (sRts != "")
                                    {
                                        goto ExitLine;
                                    }
                                    break;
                                case "READSUPSCRIPTS":
                                    if (iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                                    {
                                        goto ExitLine1;
                                    }
                                    sRts = SQLDBUtils.RemoveNonExistentFields(dicFieldReadSupScripts, ref arrFld, ref sFieldType);
                                    if (sRts != "")
                                    {
                                        goto ExitLine;
                                    }
                                    break;
                                case "JOURNALS":
                                    if (iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                                    {
                                        goto ExitLine1;
                                    }
                                    sRts = SQLDBUtils.RemoveNonExistentFields(dicFieldJournals, ref arrFld, ref sFieldType);
                                    if (sRts != "")
                                    {
                                        goto ExitLine;
                                    }
                                    break;
                                case "XFILES":
                                    if (iExportType == ProjectExportTypeEnum.DataConditioningRunInput)
                                    {
                                        goto ExitLine1;
                                    }
                                    sRts = SQLDBUtils.RemoveNonExistentFields(dicFieldXFiles, ref arrFld, ref sFieldType);
                                    if (sRts != "")
                                    {
                                        goto ExitLine;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }                        

                    // ExitLine1 is the per-table export step inside the loop, reached by
                    // fallthrough or from the switch above; after it the loop moves to the next
                    // table.
                    ExitLine1:           
                        sRts = AOLSystemHelper.ExportImportOrder(arrTN[i], true, out sOrderIndex);
                        if (sRts.Length > 0)
                        {
                            goto ExitLine;
                        }
                        // Matches the build range above, so those older pattern tables are ordered
                        // by TID and PATTERNID whatever ExportImportOrder returned.
                        if ((sTableNameInUpper == "PATTERNTAGS") || (sTableNameInUpper == "PATTERNMATCHS"))
                        {
                            if ((iBuildNumberOld > CurVerMigrationUtils.m_BuildNumber_Add_MinOverallTolerance) &&
                                (iBuildNumberOld < CurVerMigrationUtils.m_BuildNumber_Add_NameField_To_PatternTagsMatchs))
                            {
                                sOrderIndex = "TID, PATTERNID";
                            }
                        }

                        // An empty order adds nothing; 'TID, PATTERNID' becomes ' ORDER BY TID,
                        // PATTERNID', with the leading space TextTable2File expects.
                        if (sOrderIndex.Length > 0)
                        {
                            sOrderIndex = " ORDER BY " + sOrderIndex;
                        }
                        switch (iExportType)
                        {
                            case (ProjectExportTypeEnum.EntireProjectFromCurrentVersion):
                            case (ProjectExportTypeEnum.DataConditioningRunInput):
                            case (ProjectExportTypeEnum.ModelRunInput):
                                string sWhereClause;
                                // Only for model-run input do Models and Variables get the
                                // caller's WHERE clauses. string.Compare with true ignores case,
                                // so the upper-cased 'MODELS' matches 'Models'.
                                if (!string.IsNullOrEmpty(sWhereModelNameEqual)
                                    && (string.Compare(sTableNameInUpper, "Models", true) == 0)
                                    && (iExportType == ProjectExportTypeEnum.ModelRunInput))
                                {
                                    sWhereClause = sWhereModelNameEqual;
                                }
                                else if (!string.IsNullOrEmpty(sWhereVariableTypeEqual)
                                    && (string.Compare(sTableNameInUpper, "Variables", true) == 0)
                                    && (iExportType == ProjectExportTypeEnum.ModelRunInput))
                                {
                                    sWhereClause = sWhereVariableTypeEqual;
                                }
                                else
                                {
                                    sWhereClause = "";
                                }
                                // Config-service path: the DCom object is null and the path and
                                // database name are empty strings.
                                sRts = TextTable2File(iExportType, iBuildNumberOld, xTheConfigObj, null, sPw, "", "", sWorkDir, arrTN[i], sDelimiter,
                                    ref arrFld, sFieldType, "", sOrderIndex, sWhereClause);
                                if (sRts.Length > 0)
                                {
                                    goto ExitLine;
                                }
                                break;
                            default:
                                // Only Setup, compared case-insensitively, can gain fields on this
                                // path.
                                if (string.Compare(arrTN[i], "Setup", true) == 0)
                                {
                                    if (iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration)
                                    {
                                        // Automigration from versions strictly between 36.50 and
                                        // 38.05 with build number 0 adds the fields named by
                                        // AddFieldsMovedFromSetupToModelsInV12 to the Setup
                                        // export.
                                        if ((fOldVersion > 36.50) && (fOldVersion < 38.05) && (iBuildNumberOld == 0))
                                        {
                                            sRts = AOLSystemHelper.AddFieldsMovedFromSetupToModelsInV12(ref arrFld, ref sFieldType);
                                            if (sRts != "")
                                            {
                                                goto ExitLine;
                                            }
                                        }
                                    }
                                }
                                // DCom path: no WHERE clause, with the ORDER BY from above.
                                sRts = TextTable2File(iExportType, iBuildNumberOld, null, xTheDCom, sPw, 
                                    sConfigMDBPathName, sConfigDBNameU, sWorkDir, arrTN[i], sDelimiter,
                                    ref arrFld, sFieldType, "", sOrderIndex, "");
                                if (sRts.Length > 0)
                                {
                                    goto ExitLine;
                                }
                                break;
                        }

                        // After the Tags file is written, automigration from versions strictly
                        // between 34.5 and 35.50 post-processes the files in sWorkDir, passing the
                        // current thread culture.
                        if ((iExportType == ProjectExportTypeEnum.EntireProjectForAutomigration)
                            && (fOldVersion > 34.5) && (fOldVersion < 35.50)
                            && (sTableNameInUpper.Equals("TAGS", StringComparison.InvariantCultureIgnoreCase)))
                        {
                            sRts = FileFolderUtils.FixTestValueAndManualInputValue(sWorkDir, sDelimiter, 
                                System.Threading.Thread.CurrentThread.CurrentCulture);
                            if (sRts != "")
                            {
                                goto ExitLine;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                     + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        #endregion

        #region Specific Config DB Routines

        /// <summary>
        /// Refreshes one single-timestamp table into its group in TheProjInfo. The table name
        /// selects both the timestamp slot and, upper-cased, the group setter in the switch; an
        /// unknown name returns a localized error. The stored timestamp is replaced with the
        /// server's only after the group accepted the data.
        /// </summary>
        public string GetWholeTable(IAOLConfig xTheConfig, string sTableName)
        {
            string sRts = "";
            Int16 TSIndex;
            double TSStatus;
            DataTable rs = null;
            try
            {
                // The slot is looked up by the name as given, while the order field and the switch
                // use the upper-cased name.
                TSIndex = AOLSystemHelper.GetCfgTimeStampIndex(sTableName);
                TSStatus = AOLSystemHelper.GetCfgTimeStampByIndex(TSIndex);
                // Upper-casing makes 'Sections' and 'SECTIONS' select the same branch.
                string sTN = sTableName.ToUpper();
                string sOrderFieldName;

                // Tables without a known order field return an error here, before the server is
                // asked.
                sRts = AOLSystemHelper.GetOrderFiledNameForTablesWithSingleTimestamp(sTN, out sOrderFieldName);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // Uses the Pw property. TSStatus is sent as the stored stamp and may come back
                // advanced.
                sRts = xTheConfig.GetWholeTable(Pw, sTableName, TSIndex, sOrderFieldName, out rs, ref TSStatus);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // A missing table returns without applying anything.
                if (rs == null)
                {
                    // A timestamp newer than the stored one with no table returns a localized
                    // retrieval error; the stored stamp is not changed in either case.
                    if (TSStatus > AOLSystemHelper.GetCfgTimeStampByIndex(TSIndex))
                    {
                        sRts = string.Format(AOLLocalization.Properties.Resources.FailedToRetrieveDataFromDatabase);
                    }
                    goto ExitLine;
                }
                // Each table name maps to exactly one group setter, which receives the whole
                // table.
                switch (sTN)
                {
                    case "BUTTONCONDDISP":
                        sRts = this.TheProjInfo.theButtonCondDispGroup.SetButtonCondDisp(rs);
                        break;
                    case "LABELCONDDISP":
                        sRts = this.TheProjInfo.theLabelCondDispGroup.SetLabelCondDisp(rs);
                        break;
                    case "LABELDISPLAY":
                        sRts = this.TheProjInfo.theLabelDisplayGroup.SetLabelDisplay(rs);
                        break;
                    case "BUTTONDISPLAY":
                        sRts = this.TheProjInfo.theButtonDisplayGroup.SetButtonDisplay(rs);
                        break;
                    case "BUTTONMODEL":
                        sRts = this.TheProjInfo.theButtonModelGroup.SetButtonModel(rs);
                        break;
                    case "GRIDCOLUMN":
                        sRts = this.TheProjInfo.theGridColumnGroup.SetGridColumn(rs);
                        break;
                    case "GRIDCONDDISP":
                        sRts = this.TheProjInfo.theGridCondDispGroup.SetGridCondDisp(rs);
                        break;
                    case "GRIDDISPLAY":
                        sRts = this.TheProjInfo.theGridDisplayGroup.SetGridDisplay(rs);
                        break;
                    case "GRIDROW":
                        sRts = this.TheProjInfo.theGridRowGroup.SetGridRow(rs);
                        break;
                    case "IMAGECONDDISP":
                        sRts = this.TheProjInfo.theImageCondDispGroup.SetImageCondDisp(rs);
                        break;
                    case "IMAGEDISPLAY":
                        sRts = this.TheProjInfo.theImageDisplayGroup.SetImageDisplay(rs);
                        break;
                    case "TAGDISPLAY":
                        sRts = this.TheProjInfo.theTagDisplayGroup.SetTagDisplay(rs);
                        break;
                    case "TAGLABELCONDDISP":
                        sRts = this.TheProjInfo.theTagLabelCondDispGroup.SetTagLabelCondDisp(rs);
                        break;
                    case "TAGUNITSCONDDISP":
                        sRts = this.TheProjInfo.theTagUnitsCondDispGroup.SetTagUnitsCondDisp(rs);
                        break;
                    case "TAGVALUECONDDISP":
                        sRts = this.TheProjInfo.theTagValueCondDispGroup.SetTagValueCondDisp(rs);
                        break;
                    case "CASESCRIPTS":
                        sRts = this.TheProjInfo.theCaseScriptsGroup.SetCaseScripts(rs);
                        break;
                    case "JOURNALS":
                        sRts = this.TheProjInfo.theJournalsGroup.SetJournals(rs);
                        break;
                    case "READSUPSCRIPTS":
                        sRts = this.TheProjInfo.theReadSupScriptsGroup.SetReadSupScripts(rs);
                        break;
                    case "SIGTIDS":
                        sRts = this.TheProjInfo.theSigTIDsGroup.SetSigTIDs(rs);
                        break;
                    case "SIGTIDMIDS":
                        sRts = this.TheProjInfo.theSigTIDMIDsGroup.SetSigTIDMIDs(rs);
                        break;
                    case "XFILES":
                        sRts = this.TheProjInfo.theXfilesGroup.SetXfiles(rs);
                        break;
                    case "SECTIONS":
                        sRts = this.TheProjInfo.theSectionsGroup.SetSections(rs);
                        break;
                    // Reached only after the server call, so an unexpected name still makes one
                    // request before failing.
                    default:
                        sRts = string.Format(AOLLocalization.Properties.Resources.UnexpectedTableNameEncountered,
                            sTableName);
                        break;
                }
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // Skipped on any setter error, so the next call sends the old stamp again.
                AOLSystemHelper.SetCfgTimeStampByIndex(TSIndex, TSStatus);
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Reloads removable units directly over a SqlConnection, with no timestamps read or
        /// stored. The units group's removable entries are cleared first and the query result is
        /// applied afterwards; if the query fails, the group stays cleared.
        /// </summary>
        public string LoadCustomUnits(SqlConnection cn)
        {
            string sRts = "";
            DataTable rs = null;
            try
            {
                // Clearing before the read means units deleted in the database do not stay in the
                // cache.
                this.m_TheProjInfo.theUnitsGroup.ClearRemovable();
                // Selects only units with Removable = 1, joined to their types and ordered by type
                // then name.
                string sSQL = "SELECT Units.*, UnitsTypes.* FROM Units INNER JOIN UnitsTypes"
                + " ON Units.TypeID = UnitsTypes.ID WHERE Units.Removable = 1"
                + " ORDER BY UnitsTypes.UnitsType, Units.Name";

                // The result table is disposed in the cleanup whether or not SetCustomUnits
                // succeeds.
                sRts = SQLDBUtils.GetCliRS(cn, sSQL, out rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = this.m_TheProjInfo.theUnitsGroup.SetCustomUnits(rs);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes the basic tag list with the five keys from
        /// GetIndexTimestampChangedArraysForTag, using the Pw property. On the first call
        /// InitTagList rebuilds the list from the table without changed flags; later calls go
        /// through UpdateTagList with them. The timestamps are stored after either succeeds.
        /// </summary>
        public string GetTagList(IAOLConfig xTheConfig, bool bIsFirstTime)
        {
            string sRts = "";
            Int16[] arrIndex;
            double[] arrTimestamp;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                // The key set is shared with other callers, so the arrays line up with what the
                // server fills.
                sRts = GetIndexTimestampChangedArraysForTag(out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // Timestamps are advanced in place by the server.
                sRts = xTheConfig.GetTagList(this.Pw, out rs, ref arrTimestamp);
                // A null table ends the call and leaves the cache and stamps as they were.
                if (rs == null)
                {
                    goto ExitLine;
                }
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // The caller decides between a full rebuild and an incremental update;
                // CompleteModelUpdate passes false.
                if (bIsFirstTime)
                {
                    sRts = this.TheProjInfo.theTagGroup.InitTagList(rs);
                }
                else
                {
                    sRts = this.TheProjInfo.theTagGroup.UpdateTagList(arrChanged, rs);
                }
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes the tag list incrementally and then the full model table through GetTable code
        /// 2, with 105 stored timestamps and 105 changed flags and using the Pw property. A
        /// returned table goes to SetModels with its flags. CompleteVariableUpdate,
        /// CompleteRunSequenceUpdate and CompleteSnapshotUpdate all run this first.
        /// </summary>
        public string CompleteModelUpdate(IAOLConfig xTheConfig)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                // Tags are refreshed before models, and a tag failure stops the model fetch.
                sRts = GetTagList(xTheConfig, false);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // The 105-entry size is shared by both arrays passed to GetTable and filled from
                // m_arrModelsCfgTimeStampIndex.
                arrTimestamps = new double[105];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrModelsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[105];
                // rs is passed by ref and starts null; the server may leave it null.
                sRts = xTheConfig.GetTable(Pw, 2, ref arrChanged, ref arrTimestamps, ref rs);
                // The table is applied whenever one was returned.
                if (rs != null)
                {
                    sRts = this.TheProjInfo.theModelGroup.SetModels(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                    }
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                 + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Brings variables and the data they depend on up to date, in order: tags, then setup,
        /// then models, then the variable table, then all units, and finally SetVariables and the
        /// timestamp store. Any step's error stops the chain and is returned.
        /// </summary>
        public string CompleteVariableUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                // Tags come first; CompleteTagUpdate also refreshes units once.
                sRts = CompleteTagUpdate(xTheConfig, sPw);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // In the simulator and not online only the nine plant-data setup fields are
                // fetched; otherwise the full setup table and model list are.
                if (AppContentBase.IsInSimulator && !AppContentBase.IsInOnlineMode)
                {
                    sRts = GetSetupForPlantData(xTheConfig, sPw);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                else
                {
                    sRts = CompleteSetupUpdate(xTheConfig, sPw);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }

                // Models are refreshed here, which also re-runs the incremental tag list through
                // GetTagList.
                sRts = CompleteModelUpdate(xTheConfig);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // The 86-entry size is shared by both arrays passed to GetTable and filled from
                // m_arrVariablesCfgTimeStampIndex.
                arrTimestamps = new double[86];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrVariablesCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[86];
                // A server error from this GetTable call ends the update before units are fetched.
                sRts = xTheConfig.GetTable(Pw, 22, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                string s1;
                
                // Units are refreshed after the variable table arrives and before it is applied,
                // so SetVariables sees current units.
                sRts = GetAllUnits(xTheConfig, sPw, AOLSystemHelper.GetOrderIndex("AllUnits", "TypeID"), false, out s1);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // With no variable table, the timestamps returned by the server are still stored
                // below.
                if (rs != null)
                {
                    sRts = this.TheProjInfo.theVarGroup.SetVariables(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                // Uses the same index array that filled arrTimestamps, so each slot is written
                // back to where it was read.
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrVariablesCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes models, including the tag list, and then the run-sequence table through
        /// GetTable code 3 with nine timestamp slots. Any returned table goes to SetRunSequences,
        /// whose ID list is discarded, and the timestamps are stored afterwards.
        /// </summary>
        public string CompleteRunSequenceUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                // Models come first; a failure stops the run-sequence fetch.
                sRts = CompleteModelUpdate(xTheConfig);
                if (sRts != "")
                {
                    goto ExitLine;
                }

                // The nine-entry size is shared by both arrays and filled from
                // m_arrRunSequencesCfgTimeStampIndex.
                arrTimestamps = new double[9];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrRunSequencesCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[9];
                // sPw is used here, while the nested model refresh uses the Pw property.
                sRts = xTheConfig.GetTable(sPw, 3, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    string sIDs;
                    sRts = this.TheProjInfo.theRunSequencesGroup.SetRunSequences(rs, arrChanged, out sIDs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrRunSequencesCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Brings result sets and their prerequisites up to date in a fixed order:
        /// data-conditioning runs, snapshots, model-run inputs, run sequences, then the result-set
        /// table (code 5, 18 slots). CompleteSnapshotUpdate and CompleteRunSequenceUpdate each run
        /// CompleteModelUpdate, so models and the tag list are fetched twice in one call.
        /// </summary>
        public string CompleteResultSetUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                // Each prerequisite stops the chain on error, before the result-set timestamps are
                // read.
                sRts = CompleteDCRunUpdate(xTheConfig, sPw);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // Includes a model and tag-list refresh.
                sRts = CompleteSnapshotUpdate(xTheConfig, sPw);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sRts = CompleteModelRunInputUpdate(xTheConfig, sPw);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // Includes a second model and tag-list refresh.
                sRts = CompleteRunSequenceUpdate(xTheConfig, sPw);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                arrTimestamps = new double[18];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrResultSetsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[18];
                sRts = xTheConfig.GetTable(sPw, 5, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    string sIDs;
                    // Result sets are stored in the order looked up for ResultSets/Order, whatever
                    // order the caller uses later; the ID list is discarded.
                    sRts = this.TheProjInfo.theResultSetsGroup.SetResultSets(
                        AOLSystemHelper.GetOrderIndex("ResultSets", "Order"),
                        rs, arrChanged, out sIDs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrResultSetsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes the data-conditioning run table through GetTable code 6 with 28 slots and no
        /// prerequisites. As in the other single-table refreshes below, the server's timestamps are
        /// stored even when no table came back, and are skipped only when applying a returned table
        /// fails.
        /// </summary>
        public string CompleteDCRunUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                // Both arrays use the 28-entry size and are filled from
                // m_arrDCRunsCfgTimeStampIndex.
                arrTimestamps = new double[28];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[28];
                // A server error skips both the apply and the timestamp store.
                sRts = xTheConfig.GetTable(sPw, 6, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // SetDCRunsForCompleteUpdate applies the rows with their flags; its ID list is
                // discarded.
                if (rs != null)
                {
                    string sIDs;
                    sRts = this.TheProjInfo.theDCRunsGroup.SetDCRunsForCompleteUpdate(rs, arrChanged, out sIDs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                // Uses the same index array that filled the timestamps.
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrDCRunsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes cleanup specs through GetTable code 45 with eight slots; any returned table
        /// goes to SetCleanupSpecs, whose ID list is discarded, and the timestamps are stored
        /// afterwards.
        /// </summary>
        public string CompleteCleanupSpecUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[8];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrCleanupSpecsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[8];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 45, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    string sIDs;
                    sRts = this.TheProjInfo.theCleanupSpecsGroup.SetCleanupSpecs(rs, arrChanged, out sIDs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrCleanupSpecsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes results plots through GetTable code 46 with 16 slots; any returned table goes
        /// to SetResultsPlots and the timestamps are stored afterwards.
        /// </summary>
        public string CompleteResultsPlotUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[16];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrResultsPlotsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[16];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 46, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    string sIDs;
                    sRts = this.TheProjInfo.theResultsPlotsGroup.SetResultsPlots(rs, arrChanged, out sIDs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrResultsPlotsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes model-run inputs through GetTable code 4 with four slots;
        /// CompleteResultSetUpdate runs this before run sequences.
        /// </summary>
        public string CompleteModelRunInputUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[4];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrModelRunInputsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[4];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 4, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    string sIDs;
                    sRts = this.TheProjInfo.theModelRunInputsGroup.SetModelRunInputs(rs, arrChanged, out sIDs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrModelRunInputsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes models, including the tag list, and then snapshots through GetTable code 8
        /// with ten slots. Snapshots are stored in the order looked up for Snapshots/Name.
        /// </summary>
        public string CompleteSnapshotUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                // A model failure stops the snapshot fetch.
                sRts = CompleteModelUpdate(xTheConfig);
                if (sRts != "")
                {
                    goto ExitLine;
                }

                arrTimestamps = new double[10];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrSnapshotsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[10];
                sRts = xTheConfig.GetTable(sPw, 8, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    string sIDs;
                    // Stored by name order here; GetSnapshots stores them in the caller's order
                    // instead.
                    sRts = this.TheProjInfo.theSnapshotsGroup.SetSnapshots(
                        AOLSystemHelper.GetOrderIndex("Snapshots", "Name"), rs, arrChanged, out sIDs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrSnapshotsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes bad-data slices through GetTable code 11 with nine slots; the slices group
        /// receives the changed flags.
        /// </summary>
        public string CompleteBadDataSliceUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[9];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrBadDataSlicesCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[9];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 11, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    sRts = this.TheProjInfo.theBadDataSlicesGroup.SetBadDataSlices(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrBadDataSlicesCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                   + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes bad-data-slice tags through GetTable code 12 with seven slots.
        /// </summary>
        public string CompleteBadDataSliceTagUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[7];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(
                    AOLSystemHelper.m_arrBadDataSliceTagsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[7];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 12, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    sRts = this.TheProjInfo.theBadDataSliceTagsGroup.SetBadDataSliceTags(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(
                    AOLSystemHelper.m_arrBadDataSliceTagsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                   + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes patterns through GetTable code 13 with eight slots.
        /// </summary>
        public string CompletePatternUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[8];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrPatternsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[8];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 13, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    sRts = this.TheProjInfo.thePatternsGroup.SetPatterns(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrPatternsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes pattern tags through GetTable code 14 with 20 slots.
        /// </summary>
        public string CompletePatternTagUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[20];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrPatternTagsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[20];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 14, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    sRts = this.TheProjInfo.thePatternTagsGroup.SetPatternTags(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrPatternTagsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes pattern matches through GetTable code 15 with 15 slots.
        /// </summary>
        public string CompletePatternMatchUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[15];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrPatternMatchsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[15];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 15, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    sRts = this.TheProjInfo.thePatternMatchsGroup.SetPatternMatchs(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrPatternMatchsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes training-object tags through GetTable code 23 with 16 slots.
        /// </summary>
        public string CompleteTrainingObjTagUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[16];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(
                    AOLSystemHelper.m_arrTrainingObjTagsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[16];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 23, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    sRts = this.TheProjInfo.theTrainingObjTagsGroup.SetTrainingObjTags(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(
                    AOLSystemHelper.m_arrTrainingObjTagsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes trained variables through GetTable code 24 with 14 slots.
        /// </summary>
        public string CompleteTrainedVarUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[14];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrTrainedVarsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[14];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 24, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    sRts = this.TheProjInfo.theTrainedVarsGroup.SetTrainedVars(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrTrainedVarsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes training objects through GetTable code 7 with 40 slots.
        /// </summary>
        public string CompleteTrainingObjectUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[40];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrTrainingObjectsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[40];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 7, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    sRts = this.TheProjInfo.theTrainingObjectsGroup.SetTrainingObjects(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(
                    AOLSystemHelper.m_arrTrainingObjectsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes training results through GetTable code 25 with ten slots.
        /// </summary>
        public string CompleteTrainingResultUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[10];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(
                    AOLSystemHelper.m_arrTrainingResultsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[10];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 25, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    sRts = this.TheProjInfo.theTrainingResultsGroup.SetTrainingResults(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(
                    AOLSystemHelper.m_arrTrainingResultsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes neural-network layers through GetTable code 26 with nine slots.
        /// </summary>
        public string CompleteNNLayerUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[9];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrNNLayersCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[9];
                // A server error skips both the apply and the store.
                sRts = xTheConfig.GetTable(sPw, 26, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    sRts = this.TheProjInfo.theNNLayersGroup.SetNNLayers(rs, arrChanged);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(
                    AOLSystemHelper.m_arrNNLayersCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes SigTIDMIDs through GetTable code 17 with seven slots. Unlike the other
        /// single-table refreshes, the group setter takes only the table, not the changed flags.
        /// </summary>
        public string CompleteSigTIDMIDUpdate(IAOLConfig xTheConfig, string sPw)
        {
            string sRts = "";
            double[] arrTimestamps;
            bool[] arrChanged;
            DataTable rs = null;
            try
            {
                arrTimestamps = new double[7];
                sRts = AOLSystemHelper.GetCfgTimeStampsByIndices(AOLSystemHelper.m_arrSigTIDMIDsCfgTimeStampIndex,
                    ref arrTimestamps);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                arrChanged = new bool[7];
                sRts = xTheConfig.GetTable(sPw, 17, ref arrChanged, ref arrTimestamps, ref rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                if (rs != null)
                {
                    // The whole returned table is handed over, the same call GetWholeTable makes
                    // for SIGTIDMIDS.
                    sRts = this.TheProjInfo.theSigTIDMIDsGroup.SetSigTIDMIDs(rs);
                    if (sRts.Length > 0)
                    {
                        goto ExitLine;
                    }
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(AOLSystemHelper.m_arrSigTIDMIDsCfgTimeStampIndex,
                    arrTimestamps, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes snapshots, which brings models and the tag list with them, and then the
        /// result-set cache by 18 keys. It returns the IDs from the view's display rules when
        /// xTableView is given, otherwise from GetOrderEx with iSeqIDFilter and sFilter. With no
        /// table from the server, the same selection runs on the unchanged cache.
        /// </summary>
        public string GetResultSets(TableView xTableView, IAOLConfig xTheConfig, string sPw,
            Int16 iOrderIndex, PChangeGroup xPChangeGroup, int iSeqIDFilter,
            string sFilter, out string sResultSetIDs)
        {
            string sRts = "";
            DataTable rs = null;
            bool bTestFlag;
            sResultSetIDs = "";
            try
            {
                // Snapshots are refreshed first; a failure stops the result-set fetch.
                sRts = CompleteSnapshotUpdate(xTheConfig, sPw);
                if (sRts != "")
                {
                    goto ExitLine;
                }

                Int16[] arrIndex;
                double[] arrTimestamp;
                bool[] arrChanged;
                // Eighteen keys; the key order fixes the positions SetResultSets reads the flags
                // from.
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(
                    new string[] {
                    "RESULTSETS_NAME", "RESULTSETS_ACTIVE", "RESULTSETS_SEQID",
                    "RESULTSETS_CONDITIONEDDATASETNAME", "RESULTSETS_EXPLANATION",
                    "RESULTSETS_DCRUNID", "RESULTSETS_TIMESTAMP", "RESULTSETS_DESCRIPTION",
                    "RESULTSETS_REINITIALIZATION", "RESULTSETS_ORDER", "RESULTSETS_MODELRUNINPUTID",
                    "RESULTSETS_PRERUNSNAPSHOTID", "RESULTSETS_POSTRUNSNAPSHOTID",
                    "RESULTSETS_STATUS", "RESULTSETS_MODELRUNINFO", "RESULTSETS_RESULTSETID",
                    "RESULTSET_ADDED", "RESULTSET_DELETED"
                }, out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // sResultSetIDs holds the cached order if a later step fails before it is
                // replaced.
                sResultSetIDs = this.TheProjInfo.theResultSetsGroup.GetOrder(iOrderIndex);
                bTestFlag = (sResultSetIDs.Length > 0);

                sRts = xTheConfig.GetResultSets(sPw, bTestFlag, ref arrTimestamp, iOrderIndex, out rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // No table: nothing is applied and the IDs come from the cache.
                if (rs == null)
                {
                    // Without a view, IDs are filtered by sequence ID and sFilter.
                    if (xTableView == null)
                    {
                        sRts = this.TheProjInfo.theResultSetsGroup.GetOrderEx(iOrderIndex,
                            iSeqIDFilter, sFilter, out sResultSetIDs);
                        if (sRts != "")
                        {
                        }
                        goto ExitLine;
                    }
                    sRts = this.TheProjInfo.theResultSetsGroup.GetDisplayedIDs(xTableView,
                        iOrderIndex, xPChangeGroup, out sResultSetIDs);
                    if (sRts != "")
                    {
                    }
                    goto ExitLine;
                }

                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sRts = this.TheProjInfo.theResultSetsGroup.SetResultSets(iOrderIndex, rs, arrChanged,
                    out sResultSetIDs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // With a view, the view's display rules replace the ID list that SetResultSets
                // produced.
                if (xTableView != null)
                {
                    sRts = this.TheProjInfo.theResultSetsGroup.GetDisplayedIDs(xTableView,
                        iOrderIndex, xPChangeGroup, out sResultSetIDs);
                    if (sRts != "")
                    {
                    }
                    goto ExitLine;
                }
                // Without a view, the filtered ordering replaces the ID list from SetResultSets.
                sRts = this.TheProjInfo.theResultSetsGroup.GetOrderEx(iOrderIndex, iSeqIDFilter, sFilter,
                    out sResultSetIDs);
                if (sRts != "")
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes run sequences by nine keys and returns their IDs in iOrderIndex order. With no
        /// table it falls back to GetOrderEx with filter 0 and an empty pattern; otherwise
        /// SetRunSequences applies the rows and supplies the IDs, and the timestamps are stored
        /// last.
        /// </summary>
        public string GetRunSequences(IAOLConfig xTheConfig, string sPw, Int16 iOrderIndex,
            out string sSeqIDs)
        {
            string sRts = "";
            DataTable rs = null;
            sSeqIDs = "";
            try
            {
                bool bTestFlag;
                Int16[] arrIndex;
                double[] arrTimestamp;
                bool[] arrChanged;
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(
                    new string[] {
                    "RUNSEQUENCES_NAME", "RUNSEQUENCES_MID", "RUNSEQUENCES_DESCRIPTION",
                    "RUNSEQUENCES_ACTIVE", "RUNSEQUENCES_STATUS", "RUNSEQUENCES_ORDER",
                    "RUNSEQUENCES_SEQID", "RUNSEQUENCE_ADDED", "RUNSEQUENCE_DELETED"
                },
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sSeqIDs = this.TheProjInfo.theRunSequencesGroup.GetOrder(iOrderIndex);
                bTestFlag = (sSeqIDs.Length > 0);

                sRts = xTheConfig.GetRunSequences(sPw, bTestFlag, ref arrTimestamp, iOrderIndex, out rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // No table: IDs come from the cache with no filtering.
                if (rs == null)
                {
                    sRts = this.TheProjInfo.theRunSequencesGroup.GetOrderEx(iOrderIndex, 0, "",
                        out sSeqIDs);
                    goto ExitLine;
                }

                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = this.TheProjInfo.theRunSequencesGroup.SetRunSequences(rs, arrChanged, out sSeqIDs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                     + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes data-conditioning runs by eleven keys and returns their IDs in iOrderIndex
        /// order, using the same pattern as GetRunSequences: cache fallback with an empty filter,
        /// otherwise SetDCRuns, then the timestamp store.
        /// </summary>
        public string GetDCRuns(IAOLConfig xTheConfig, string sPw, Int16 iOrderIndex,
            out string sIDs)
        {
            string sRts = "";
            DataTable rs = null;
            sIDs = "";
            try
            {
                bool bTestFlag;
                Int16[] arrIndex;
                double[] arrTimestamp;
                bool[] arrChanged;
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(
                    new string[] {
                    "DCRUNS_NAME", "DCRUNS_DESCRIPTION", "DCRUNS_STARTTIME", "DCRUNS_ENDTIME",
                    "DCRUNS_DURATION", "DCRUNS_PERCENTATSTEADYSTATE", "DCRUNS_PERCENTGOOD",
                    "DCRUNS_STATUS", "DCRUNS_DCRUNID", "DCRUN_ADDED", "DCRUN_DELETED"
                },
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sIDs = this.TheProjInfo.theDCRunsGroup.GetOrder(iOrderIndex);
                bTestFlag = (sIDs.Length > 0);

                sRts = xTheConfig.GetDCRuns(sPw, bTestFlag, ref arrTimestamp, iOrderIndex, out rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // No table: IDs come from the cache with an empty filter.
                if (rs == null)
                {
                    sRts = this.TheProjInfo.theDCRunsGroup.GetOrderEx(iOrderIndex, "",
                        out sIDs);
                    goto ExitLine;
                }

                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = this.TheProjInfo.theDCRunsGroup.SetDCRuns(rs, arrChanged, out sIDs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes model-run inputs by four keys and returns their IDs, with the same fallback
        /// and update path as GetDCRuns.
        /// </summary>
        public string GetModelRunInputs(IAOLConfig xTheConfig, string sPw, Int16 iOrderIndex,
            out string sIDs)
        {
            string sRts = "";
            DataTable rs = null;
            sIDs = "";
            try
            {
                bool bTestFlag;
                Int16[] arrIndex;
                double[] arrTimestamp;
                bool[] arrChanged;
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(
                    new string[] {
                    "MODELRUNINPUTS_NAME", "MODELRUNINPUTS_ID", "MODELRUNINPUT_ADDED", "MODELRUNINPUT_DELETED"
                },
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sIDs = this.TheProjInfo.theModelRunInputsGroup.GetOrder(iOrderIndex);
                bTestFlag = (sIDs.Length > 0);

                sRts = xTheConfig.GetModelRunInputs(sPw, bTestFlag, ref arrTimestamp, iOrderIndex, out rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // No table: IDs come from the cache with an empty filter.
                if (rs == null)
                {
                    sRts = this.TheProjInfo.theModelRunInputsGroup.GetOrderEx(iOrderIndex, "",
                        out sIDs);
                    goto ExitLine;
                }

                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = this.TheProjInfo.theModelRunInputsGroup.SetModelRunInputs(rs, arrChanged, out sIDs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes result sets with their full chain and the model list before snapshots, then
        /// returns snapshot IDs. With a view, the IDs come from its display rules. Without a view
        /// and with a table from the server, sSnapshotIDs is the list SetSnapshots produced; with
        /// no table, it is GetOrderEx on the cache.
        /// </summary>
        public string GetSnapshots(IAOLConfig xTheConfig, string sPw, TableView xTableView, Int16 iOrderIndex,
            PChangeGroup xPChangeGroup, ResultSetsGroup xResultSetsGroup, out string sSnapshotIDs)
        {
            string sRts = "";
            DataTable rs = null;
            sSnapshotIDs = "";
            try
            {
                // This chain refreshes DC runs, snapshots, model-run inputs, run sequences and
                // result sets before the snapshot keys are even built.
                sRts = CompleteResultSetUpdate(xTheConfig, sPw);
                if (sRts != "")
                {
                    goto ExitLine;
                }

                // The model list is refreshed separately after the chain.
                sRts = GetModelList(xTheConfig, sPw);
                if (sRts != "")
                {
                    goto ExitLine;
                }

                bool bTestFlag;
                Int16[] arrIndex;
                double[] arrTimestamp;
                bool[] arrChanged;
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(
                    new string[] {
                    "SNAPSHOTS_NAME", "SNAPSHOTS_MID", "SNAPSHOTS_VARIABLETYPE", 
                    "SNAPSHOTS_DESCRIPTION", "SNAPSHOTS_TIMESTAMP", "SNAPSHOTS_SNAPSHOTTYPE", 
                    "SNAPSHOTS_RESULTSETID", "SNAPSHOTS_SNAPSHOTID", "SNAPSHOT_ADDED", 
                        "SNAPSHOT_DELETED"
                },
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                sSnapshotIDs = this.TheProjInfo.theSnapshotsGroup.GetOrder(iOrderIndex);
                bTestFlag = (sSnapshotIDs.Length > 0);

                sRts = xTheConfig.GetSnapshots(sPw, bTestFlag, ref arrTimestamp, iOrderIndex, out rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // No table: nothing is applied and the IDs come from the cache, by view when one
                // is given.
                if (rs == null)
                {
                    if (xTableView == null)
                    {
                        sRts = this.TheProjInfo.theSnapshotsGroup.GetOrderEx(iOrderIndex, 0, "",
                            out sSnapshotIDs);
                        if (sRts != "")
                        {
                        }
                        goto ExitLine;
                    }
                    sRts = this.TheProjInfo.theSnapshotsGroup.GetDisplayedIDs(xTableView,
                        iOrderIndex, xPChangeGroup, xResultSetsGroup, out sSnapshotIDs);
                    if (sRts != "")
                    {
                    }
                    goto ExitLine;
                }

                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // Stores snapshots in the caller's order and returns that order's ID list.
                sRts = this.TheProjInfo.theSnapshotsGroup.SetSnapshots(iOrderIndex, rs, arrChanged, out sSnapshotIDs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // With a view, the display rules replace the ID list from SetSnapshots.
                if (xTableView != null)
                {
                    sRts = this.TheProjInfo.theSnapshotsGroup.GetDisplayedIDs(xTableView,
                         iOrderIndex, xPChangeGroup, xResultSetsGroup, out sSnapshotIDs);
                    if (sRts != "")
                    {
                    }
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                     + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Service overload with a message box and callback agent; lstMessage is null here, so
        /// messages go to the message box when given and otherwise to the callback agent.
        /// </summary>
        public string ConfigDBConsistencyCheck(string sProjectName, 
            IAOLConfig xTheConfig, string sPw, string sClientFolder,
            IAOLMessageBox xAOLMessageBox, ICallBackAgent xCallBackAgent, 
            bool[] arrSelected, bool bDoFix,
            out int[] arrNumberOfInstancenFound)
        {
            // A null list makes the main overload skip the list sink.
            List<string> lstMessage = null;
            return ConfigDBConsistencyCheck(sProjectName, xTheConfig, null, sPw, sClientFolder,
                xAOLMessageBox, xCallBackAgent, ref lstMessage, arrSelected, bDoFix, out arrNumberOfInstancenFound);
        }

        /// <summary>
        /// Direct-database overload: the message box and callback agent are null, so the caller
        /// receives messages only through lstMessage.
        /// </summary>
        public string ConfigDBConsistencyCheck(string sProjectName,
            SqlConnection cn, string sPw, string sClientFolder,
            ref List<string> lstMessage, bool[] arrSelected, bool bDoFix,
            out int[] arrNumberOfInstancenFound)
        {
            return ConfigDBConsistencyCheck(sProjectName, null, cn, sPw, sClientFolder,
                null, null, ref lstMessage, arrSelected, bDoFix, out arrNumberOfInstancenFound);
        }

        /// <summary>
        /// Runs each selected check from AllMissingTags through RampVariable, skipping
        /// CyclicReferenceInFormulaTag, which runs inside the formula check. The formula, CimIO and
        /// validity-pair checks use the client cache or dedicated calls; every other type goes to
        /// CC on the service or SQLDBUtils.CC. After each type, its messages go to the first
        /// available sink: the message box, lstMessage, or the callback agent line by line.
        /// arrNumberOfInstancenFound counts findings per type, and sRts gathers errors across
        /// types.
        /// </summary>
        public string ConfigDBConsistencyCheck(string sProjectName, 
            IAOLConfig xTheConfig, SqlConnection cn, string sPw, string sClientFolder,
            IAOLMessageBox xAOLMessageBox, ICallBackAgent xCallBackAgent, ref List<string> lstMessage,
            bool[] arrSelected, bool bDoFix,
            out int[] arrNumberOfInstancenFound)
        {
            string sRts = "";
            string sRts1 = "", sMessage = "";
            string sHeader = "";
            string s3 = "", sResultSetIDsDummy;
            int iCnt;
            List<string> lstCyclicReference = null;
            string[] arrMsg;
            arrNumberOfInstancenFound = null;
            try
            {
                // Sized to arrSelected. Both are indexed by enum value, so arrSelected must cover
                // every index up to RampVariable.
                arrNumberOfInstancenFound = new int[arrSelected.Length];
                for (int i = 0; i < arrSelected.Length; i++)
                {
                    arrNumberOfInstancenFound[i] = 0;
                }
                // The enum values from AllMissingTags to RampVariable double as array indexes.
                for (Int16 i = (Int16)CC2TypeEnum.AllMissingTags; i <= (Int16)CC2TypeEnum.RampVariable; i++)
                {
                    // Never run on its own; CheckCyclicReference inside the formula branch covers
                    // it.
                    if (i == (Int16)CC2TypeEnum.CyclicReferenceInFormulaTag)
                    {
                        continue;
                    }
                    // Unselected types skip the check, but the flush and reset below still run
                    // with empty strings.
                    if (arrSelected[i])
                    {
                        // The formula branch loads formulas, checks tag references, missing
                        // formulas and cyclic references, and reports the cyclic list separately.
                        if (i == (Int16)CC2TypeEnum.FormulaTag)
                        {
                            if (xTheConfig != null)
                            {
                                sRts1 = GetFormula(xTheConfig, sPw, AOLSystemHelper.GetOrderIndex("Tags", "TagName"),
                                    (short)TagTypeEnum.All, "*", out sResultSetIDsDummy);
                            }
                            else
                            {
                                sRts1 = GetFormula(cn, sPw, AOLSystemHelper.GetOrderIndex("Tags", "TagName"),
                                    (short)TagTypeEnum.All, "*", out sResultSetIDsDummy);
                            }
                            // A failure to load formulas counts as one finding and is shown, but
                            // does not go into sRts.
                            if (sRts1 != "")
                            {
                                arrNumberOfInstancenFound[i]++;
                                sMessage = sMessage + "\r\n" + sRts1;
                            }
                            // A non-empty s3 adds exactly one to the count, however many problems
                            // it lists.
                            sRts1 = this.TheProjInfo.theTagGroup.ChkTagRefInFormula(out s3);
                            if (s3.Length > 0)
                            {
                                arrNumberOfInstancenFound[i]++;
                                sMessage = sMessage + "\r\n" + s3;
                            }
                            // sRts1 == "" if Tag /Var Ref In Formula Check found no Error and returned ""
                            if (sRts1.Length > 0)
                            {
                                sRts = sRts + "\r\n" + sRts1;
                                sMessage = sMessage + "\r\n" + sRts1 + "\r\n";
                            }
                            // Errors from this check go into both sRts and the message.
                            sRts1 = this.TheProjInfo.theTagGroup.CheckMissingFormula();
                            if (sRts1.Length > 0)
                            {
                                sRts = sRts + "\r\n" + sRts1;
                                sMessage = sMessage + "\r\n" + sRts1;
                            }
                            // CheckCyclicReference adds its own findings to this type's count
                            // through ref.
                            sRts1 = this.TheProjInfo.theTagGroup.CheckCyclicReference(out lstCyclicReference, 
                                ref arrNumberOfInstancenFound[i]);
                            if (sRts1.Length > 0)
                            {
                                sRts = sRts + "\r\n" + sRts1;
                                sMessage = sMessage + "\r\n" + sRts1;
                            }
                            // A 'done' line is added only to a non-empty list that has none of the
                            // three summary texts.
                            if ((lstCyclicReference != null) && (lstCyclicReference.Count > 0))
                            {
                                bool bMarkUpItems = true;
                                foreach (string sCyclicItem in lstCyclicReference)
                                {
                                    // This is to prevent Done from being marked up.
                                    if (sCyclicItem.Contains(AOLLocalization.Properties.Resources.NoCyclicReferenceFoundDone)
                                        || sCyclicItem.Contains(AOLLocalization.Properties.Resources.FormulasCannotBeSimplifiedFurtherCyclicReferenceIsFound)
                                        || sCyclicItem.Contains(AOLLocalization.Properties.Resources.ThereAreNoFormulaTagsToBeCheckedForCyclicReferences))
                                    {
                                        bMarkUpItems = false;
                                        break;
                                    }
                                }
                                if (bMarkUpItems)
                                {
                                    lstCyclicReference.Add("\r\n" + AOLLocalization.Properties.Resources.NoCyclicReferenceFoundDone + "\r\n");
                                }
                            }

                            // The cyclic-reference list is sent right away, before the general
                            // message for this type is flushed below.
                            if (xAOLMessageBox != null)
                            {
                                xAOLMessageBox.AddLines(string.Join("\r\n", lstCyclicReference));
                            }
                            else if (lstMessage != null)
                            {
                                if ((lstCyclicReference != null) && (lstCyclicReference.Count > 0))
                                {
                                    lstMessage.Add(string.Join("\r\n", lstCyclicReference));
                                }
                            }
                            else
                            {
                                // Callback path: one message per list entry.
                                foreach (string sMsg in lstCyclicReference)
                                {
                                    xCallBackAgent.SendMessage(sMsg);
                                }
                            }
                            // Lets a Windows Forms UI process pending messages between long
                            // checks.
                            System.Windows.Forms.Application.DoEvents();
                        }
                        else if (i == (Int16)CC2TypeEnum.CimIOSSDMissingDS)
                        {
                            // GetCimIO refreshes the CimIO columns and returns the tag IDs that
                            // the missing-data check uses next.
                            if (xTheConfig != null)
                            {
                                sRts1 = GetCimIO(xTheConfig, sPw, AOLSystemHelper.GetOrderIndex("Tags", "TagName"), 
                                    (short)TagTypeEnum.All, "*", out sResultSetIDsDummy);
                            }
                            else
                            {
                                sRts1 = GetCimIO(cn, sPw, AOLSystemHelper.GetOrderIndex("Tags", "TagName"), 
                                    (short)TagTypeEnum.All, "*", out sResultSetIDsDummy);
                            }
                            if (sRts1.Length > 0)
                            {
                                sRts = sRts + "\r\n" + sRts1;
                                sMessage = sMessage + "\r\n" + sRts1 + "\r\n";
                            }
                            // Checks the IDs GetCimIO returned, with the flags true and false.
                            sRts1 = this.TheProjInfo.theTagGroup.TagsWithMissingCimIoDataSourceInfo(
                                sResultSetIDsDummy, true, false, out iCnt, out s3);
                            // A zero count forces the 'no missing information' text even if s3 had
                            // content.
                            if (iCnt == 0)
                            {
                                s3 = "";
                            }
                            // Either text is wrapped in CRLF so it stands on its own lines in the
                            // message.
                            if (s3.Length == 0)
                            {
                                s3 = "\r\n" + AOLLocalization.Properties.Resources.ThereIsNoMissingCIMIOInformationForTags + "\r\n";
                            }
                            else
                            {
                                s3 = "\r\n" + AOLLocalization.Properties.Resources.TheFollowingTagSHaveMissingCIMIOInformation + "\r\n" + s3;
                            }
                            sMessage = sMessage + "\r\n" + s3;

                            if (sRts1.Length > 0)
                            {
                                sRts = sRts + "\r\n" + sRts1;
                                sMessage = sMessage + "\r\n" + sRts1;
                            }
                        }
                        else if (i == (Int16)CC2TypeEnum.VarRefInValidityExprAndVVParis)
                        {
                            // Calls xTheConfig directly, with no SqlConnection alternative.
                            sRts1 = xTheConfig.VVPairCC(sPw, out s3);
                            if (s3.Length > 0)
                            {
                                sMessage = sMessage + s3;
                            }
                            if (sRts1.Length > 0)
                            {
                                sRts = sRts + "\r\n" + sRts1;
                                sMessage = sMessage + "\r\n" + sRts1;
                            }
                        }
                        else
                        {
                            if (xTheConfig != null)
                            {
                                // The count for this type comes straight from CC through out;
                                // bDoFix is passed to the check.
                                sRts1 = xTheConfig.CC(sClientFolder, i, bDoFix, out arrNumberOfInstancenFound[i], out s3);
                            }
                            else
                            {
                                sRts1 = SQLDBUtils.CC(sProjectName, cn, sPw, sClientFolder, i, bDoFix, out arrNumberOfInstancenFound[i], out s3);
                            }
                            if (s3.Length > 0)
                            {
                                sMessage = sMessage + s3;
                            }
                            if (sRts1.Length > 0)
                            {
                                sRts = sRts + "\r\n" + sRts1;
                                sMessage = sMessage + "\r\n" + sRts1;
                            }
                        }
                    }
                    // Messages are flushed after each type rather than once at the end, so a later
                    // failure does not lose earlier output.
                    if (sMessage.Length > 0)
                    {
                        if (xAOLMessageBox != null)
                        {
                            xAOLMessageBox.AddLines(sMessage);
                        }
                        else if (lstMessage != null)
                        {
                            lstMessage.Add(sMessage);
                        }
                        else
                        {
                            // Callback path: the message is split on
                            // AOLConstants.StringArrayNewLine, keeping empty entries, and sent
                            // line by line.
                            arrMsg = sMessage.Split(AOLConstants.StringArrayNewLine, StringSplitOptions.None);
                            for (int j = 0; j < arrMsg.Length; j++)
                            {
                                xCallBackAgent.SendMessage(arrMsg[j]);
                            }
                        }
                        System.Windows.Forms.Application.DoEvents();
                        if (sHeader.Length > 0)
                        {
                            goto ExitLine;
                        }
                    }
                    // If the last step of this type returned an error, the remaining types are not
                    // run; its message has already been flushed.
                    if (sRts1.Length > 0)
                    {
                        goto ExitLine;
                    }
                    // Reset per type so the next iteration starts with empty strings.
                    sMessage = "";
                    s3 = "";
                    sRts1 = "";
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Builds the selection for a quick pre-scan: an array sized NumberOfTypes in which only
        /// FormulaTag, DanglingTagReference and RTMissingDS are true. The result can be passed as
        /// arrSelected to ConfigDBConsistencyCheck.
        /// </summary>
        public static string SetArraysPreScanCC(out bool[] arrSelected)
        {
            string sRts = "";
            arrSelected = null;
            try
            {
                // New bool arrays start all false, so only the entries set to true below change.
                arrSelected = new bool[(Int16)CC2TypeEnum.NumberOfTypes];
                for (Int16 i = (Int16)CC2TypeEnum.AllMissingTags; i <= (Int16)CC2TypeEnum.RampVariable; i++)
                {
                    arrSelected[i] = false;
                }
                // These three entries are the only true values in the result.
                arrSelected[(Int16)CC2TypeEnum.FormulaTag] = true;
                arrSelected[(Int16)CC2TypeEnum.DanglingTagReference] = true;
                arrSelected[(Int16)CC2TypeEnum.RTMissingDS] = true;
                arrSelected[(Int16)CC2TypeEnum.RampVariable] = false;

            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Refreshes the model schedule columns listed below and returns model IDs in iOrderIndex
        /// order. With no table from the server, sMIDs keeps the cached order from GetOrder;
        /// otherwise SetModelScheduleDef applies the changed rows and supplies the IDs, and the
        /// timestamps are stored last.
        /// </summary>
        public string GetModelScheduleDef(IAOLConfig xTheConfig, string sPw, Int16 iOrderIndex, out string sMIDs)
        {
            string sRts = "";
            DataTable rs = null;
            sMIDs = "";
            try
            {
                bool bTestFlag;
                Int16[] arrIndex;
                double[] arrTimestamp;
                bool[] arrChanged;
                sRts = AOLSystemHelper.GetIndexTimestampChangedArraysByKeyArray(
                    new string[] {
                    "Model_Added", "Model_Deleted", "Models_ModelName", "MODELS_PRERUNCONDITION",
                    "Models_NUMCONSECUTIVESUCCRUNS", "Models_DATEOFLASTSUCCESSFULRUN", 
                    "Models_TIMEOFLASTSUCCESSFULRUN", "Models_TAGTORESETAFTERSUCCRUN",
                    "Models_MODELRUNSTATUS", "Models_POSTRUNWAIT", 
                    "Models_POSTRUNWAITUNITS",  "Models_RUNORDER", "Models_SAVEMODELAFTERSUCCRUN", 
                    "MODELS_APRUNTYPE", "MODELS_RUNMODELINRTOMODE"
                    },
                    out arrIndex, out arrTimestamp, out arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }

                // The cached order is both the bTestFlag source and the result when nothing comes
                // back.
                sMIDs = this.TheProjInfo.theModelGroup.GetOrder(iOrderIndex);
                bTestFlag = (sMIDs.Length > 0);

                sRts = xTheConfig.GetModelScheduleDef(sPw, bTestFlag,
                    ref arrTimestamp, iOrderIndex, out rs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                // No table: return with the cached order and leave the stamps as they were.
                if (rs == null)
                {
                    goto ExitLine;
                }
                sRts = AOLSystemHelper.SetChangedArray(arrIndex, arrTimestamp, ref arrChanged);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = this.TheProjInfo.theModelGroup.SetModelScheduleDef(iOrderIndex, arrChanged, rs, out sMIDs);
                if (sRts.Length > 0)
                {
                    goto ExitLine;
                }
                sRts = AOLSystemHelper.UpdateTimestamsByChangedArray(arrIndex, arrTimestamp, arrChanged);
                if (sRts.Length > 0)
                {
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
        ExitLine:
            if (rs != null)
            {
                rs.Clear();
                rs.Dispose();
                rs = null;
            }
            if (sRts.Length > 0)
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                 + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }

        /// <summary>
        /// Finds section fields that point at tags no longer in the tag cache and resets them to 0
        /// in the database. RampSSD, SolutionSSD and SwitchTag are checked for each section, and
        /// one UPDATE is queued per dangling reference. All updates go in one ExecuteCmdsWithTS
        /// call with the SECTIONS timestamp index, using the Pw property. bCleaned is set before
        /// that call, so it reports that updates were issued, not that they succeeded.
        /// </summary>
        public string CleanDanglingTagReferenceInSections(IAOLConfig xConfigObj, TagGroup xTagGroup, SectionsGroup xSectionsGroup, out bool bCleaned)
        {
            string sRts = "";
            List<string> lstSQL;
            int iTID;
            string sSQL, sID;
            Sections xSections;
            // A single-slot array, passed by ref to ExecuteCmdsWithTS together with the
            // statements.
            short[] arrTimestampIndexForAPO = new short[1];

            bCleaned = false;
            try
            {
                lstSQL = new List<string>();
                // Only the SECTIONS timestamp slot is passed with the write.
                arrTimestampIndexForAPO[0] = AOLSystemHelper.GetCfgTimeStampIndex("SECTIONS");
                
                // Works from the cached section and tag groups the caller passes; nothing is read
                // from the server here.
                foreach (var item in xSectionsGroup.dicSections)
                {
                    sID = item.Key;
                    xSections = item.Value;
                    // A value of 0 or below is treated as no reference and is never reset.
                    iTID = xSections.RampSSD.GetIntValue();
                    if (iTID > 0)
                    {
                        sSQL = iTID.ToString();
                        // Tag keys are the TID as decimal text, so TID 42 is looked up as '42'.
                        if (xTagGroup.dicTag.ContainsKey(sSQL) == false)
                        {
                            lstSQL.Add("UPDATE Sections SET RampSSD=0 WHERE ID=" + sID);
                        }
                    }

                    iTID = xSections.SolutionSSD.GetIntValue();
                    if (iTID > 0)
                    {
                        sSQL = iTID.ToString();
                        if (xTagGroup.dicTag.ContainsKey(sSQL) == false)
                        {
                            lstSQL.Add("UPDATE Sections SET SolutionSSD=0 WHERE ID=" + sID);
                        }
                    }

                    iTID = xSections.SwitchTag.GetIntValue();
                    if (iTID > 0)
                    {
                        sSQL = iTID.ToString();
                        if (xTagGroup.dicTag.ContainsKey(sSQL) == false)
                        {
                            lstSQL.Add("UPDATE Sections SET SwitchTag=0 WHERE ID=" + sID);
                        }
                    }
                }
                // With no dangling references nothing is sent and bCleaned stays false.
                if (lstSQL.Count > 0)
                {
                    bCleaned = true;
                    string[] arrSQL = lstSQL.ToArray();
                    // Both arrays are passed by ref, so the call may replace them.
                    sRts = xConfigObj.ExecuteCmdsWithTS(Pw, ref arrSQL, ref arrTimestampIndexForAPO);
                    if (sRts != "")
                    {
                    }
                }
            }
            catch (Exception e)
            {
                sRts = e.Message + "\r\n" + e.StackTrace;
            }
            if (sRts != "")
            {
                sRts = sRts + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "."
                    + MethodBase.GetCurrentMethod().ToString();
            }
            return sRts;
        }
        #endregion
    }
}
