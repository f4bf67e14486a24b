/*
 * Opens a simulation model case, walks its node tree level by level, fetches node attributes in
 * batches and bulk-inserts finished nodes into the VarList SQL table. InitializationForOff2On
 * resets the shared static state, and OpenModelFile sets m_CxsCase, which the fetch and save steps
 * then read. FetchAttributesForALevel and ExpandChildrenOfALevel call each other, going one level
 * deeper on each call, so a branch is fetched, saved and pruned before its siblings grow far.
 * Nodes live in CxsUtils.m_dicAOLCxsNodeAll keyed by PathU. Most methods return an empty string on
 * success, or the error text with a Routine suffix.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;

namespace WelraRel
{
    public partial class ConfigUtils
    {
        public static string m_VarDBDataFilePathName;
        public static string m_VarDBLogFilePathName;
        public static string m_VarDBDataFileName;
        public static string m_VarDBLogFileName;
        public static string m_VarDBName;
        public static string m_VarDBPath;
        /// <summary>
        /// Model file name read by SaveToVarListDB; its extension is stripped to build the project
        /// and bulk-insert file names.
        /// </summary>
        public static string m_ModelName;
        /// <summary>
        /// Set from the short passed to InitializationForOff2On and copied to
        /// AOLCxsNode.m_ModelType there.
        /// </summary>
        public static ModelTypeEnum m_ModelType;
        /// <summary>
        /// Model folder given to InitializationForOff2On; it is only stored here.
        /// </summary>
        public static string m_OffDir;
        public const int AUOffOnIdx_ProjectName = 0;

        /// <summary>
        /// Path of the fallback message log that SendOff2OnMessage appends to when no callback
        /// agent is set.
        /// </summary>
        public static string Off2OnMessageFilePathName
        {
            get
            {
                string sErrorMsg = "";

                try
                {
                    // Built on first read and cached, so a value already held in the backing field
                    // is kept as it is and ProjectTopDir is not read again.
                    if (string.IsNullOrWhiteSpace(m_Off2OnMessageFilePathName) == true)
                        m_Off2OnMessageFilePathName = Path.Combine(AppContentBase.ProjectTopDir, "Off2OnMessage.txt");                       

                }
                catch (Exception ex)
                {
                    // Any failure here, for example from reading ProjectTopDir, is not returned as
                    // a string but rethrown below with the routine name added.
                    sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
                }

                if (sErrorMsg.Length > 0)
                {
                    sErrorMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErrorMsg);
                }

                return m_Off2OnMessageFilePathName;
            }
        }
        /// <summary>
        /// Base folder under which SaveToVarListDB creates its per-project bulk-insert work
        /// directory.
        /// </summary>
        public static string AOLSysWorkDirModifiedProjectNameConfig
        {
            get
            {
                return m_AOLSysWorkDirModifiedProjectNameConfig;
            }
            set
            {
                m_AOLSysWorkDirModifiedProjectNameConfig = value;
            }
        }

        /// <summary>
        /// Resets all static state shared between runs before an offline-to-online conversion.
        /// Outside the simulator it refuses to start while m_CxsInUse is set; OffToOnInsimulator
        /// clears the flag when the run that set it ends.
        /// </summary>
        public static string InitializationForOff2On(short iModelType,
                                                     string sOffDir,
                                                     string sOnDir,
                                                     int iMaxNumberOfNodesPerBatch,
                                                     ref ICallBackAgent xCallBackAgent)
        {
            // Returns an empty string on success; every failure path, thrown or not, arrives at
            // Err and gets the routine name added.
            string sErrorMsg = "";

            try
            {
                if (AppContentBase.IsInSimulator == false)
                {
                    if (m_CxsInUse == true)
                    {
                        sErrorMsg = AOLLocalization.Properties.Resources.ConfigurationServerIsBusyPleaseTryAgainLater;
                        goto Err;
                    }

                    // The busy check comes before any shared state is reset, so a second caller
                    // gets the busy message without disturbing the conversion that is running.
                    // The flag is set only after the check, so that caller does not share
                    // m_CxsCase.
                    m_CxsInUse = true;
                }

                // Assigned only after the busy check, so a refused caller leaves the running
                // conversion's folder and model type as they are.
                m_OffDir = sOffDir;

                m_ModelType = (ModelTypeEnum)iModelType;

                // Shared collections are reset here so nothing from an earlier run leaks into this
                // one.
                CxsUtils.InitializeHashSetsForOff2On();

                // The attribute lists that GetAttributesForAListOfPaths asks the case for.
                sErrorMsg = CxsUtils.InitializeCxsAttributes();
                if (sErrorMsg != "")
                    goto Err;

                // Stored so SaveToVarListDB and SendOff2OnMessage can report progress; when it is
                // null, SendOff2OnMessage writes to the message file.
                m_Off2OnCallBackAgent = xCallBackAgent;

                // Both counters start at zero; SaveToVarListDB adds the number of rows it inserted
                // to each after every successful bulk insert.
                m_NumberOfNodesProcessed = 0;
                m_NumberOfNodesProcessedInCurrentModelLoad = 0;

                

                // AOLCxsNode keeps its own static copies of the model type and include options, so
                // they must be pushed across here before any node is created.
                AOLCxsNode.m_ModelType = m_ModelType;
                AOLCxsNode.m_lstPreviousXID.Clear();
                AOLCxsNode.NumberOfTopHEOSubflowsheets = 0;
                AOLCxsNode.m_lstTopHEOSubflowsheet.Clear();

                AOLCxsNode.m_lstHEOVarPrefix.Clear();

                // Nodes created in this run see the project info as it is at initialization time.
                AOLCxsNode.m_ProjInfo = AppContentBase.m_TheStaticProjInfo;

                // New dictionaries, not cleared ones, so any reference still held to the old ones
                // keeps its old content.
                CxsUtils.m_dicAttribute = new Dictionary<string, string>();
                CxsUtils.m_dicNodeType = new Dictionary<string, string>();

                AOLCxsNode.m_IncludeComponentWiseInfo = m_IncludeComponentWiseInfo;
                AOLCxsNode.m_IncludePerformanceTables = m_IncludePerformanceTables;
                AOLCxsNode.m_IncludeCalulator = m_IncludeCalulator;
                AOLCxsNode.m_IncludeTopLevelEOVars = m_IncludeTopLevelEOVars;
                
                // Cleared with the other per-run collections so no entry from an earlier run is
                // kept.
                m_lstPathToAIBlock.Clear();
                
                // Node numbering and the simulator process id restart at zero; OpenModelFile sets
                // m_Cxs_PID again once the case is open.
                AOLCxsNode.m_NumberOfNodesCreated = 0;
                m_Cxs_PID = 0;

                // Shared cap read by CollectPaths; a batch stops growing once either of its lists
                // reaches this count.
                AOLConstants.MaxNumberOfNodesPerBatch = iMaxNumberOfNodesPerBatch;

                sErrorMsg = FileFolderUtils.SetVariablesToSkipDuringOff2On();
                if (sErrorMsg != "")
                    goto Err; ;

                // In debug mode the speed log in the online folder is deleted if present, so the
                // run starts with no old log there.
                if (AOLDebug.m_DebugOfflineToOnline == true)
                {
                    AOLDebug.m_FilePathNameForOfflineToOnlineSpeed = Path.Combine(sOnDir, AOLDebug.m_FileNameForOfflineToOnlineSpeed);
                    if (File.Exists(AOLDebug.m_FilePathNameForOfflineToOnlineSpeed) == true)
                        File.Delete(AOLDebug.m_FilePathNameForOfflineToOnlineSpeed);

                }

            }
            catch (Exception ex)
            {
                // The exception text and stack trace are returned as the error string instead of
                // being rethrown.
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;

            }

        Err:
            if (sErrorMsg != "")
                sErrorMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sErrorMsg;
        }

     
        /// <summary>
        /// Writes every node whose status is ReadyToBeSavedToDB as one semicolon-separated row to a
        /// text file, bulk-inserts the file into VarList over cn, then marks those nodes SavedToDB.
        /// A failure leaves all of them Ready, so a later call retries the same rows.
        /// </summary>
        public static string SaveToVarListDB(ref SqlConnection cn)
        {
            string sErrorMsg = "";
            string sModelName;
            string sProjName;
            string strTextFileNameForBulkInsert;
            string strWorkDir;
            string strText;
            string strET;
            string sFilePathName;
            string sSchemaFormatFilePathName;
            string strSchemaText;
            string strSQL;
            string strText_i;
            string[] lst2;
            string[] lst2Head = null;
            // Column count of each row; it must agree with the 14 header names below and with the
            // schema format file.
            int SHIFT = 14;
            List<string> lstValues = null;
            List<string> lstPathU = new List<string>();

            try
            {
                // The model name loses its extension, and AppUtils.ModifyProjectName then makes
                // the project name that names the text file and its work directory.
                sErrorMsg = FileFolderUtils.RemoveFileExtension(m_ModelName, out sModelName);
                if (sErrorMsg.Length > 0)
                    goto Err;

                sErrorMsg = AppUtils.ModifyProjectName(sModelName, out sProjName);
                if (sErrorMsg.Length > 0)
                    goto Err;

                sErrorMsg = StringUtils.TextFileNameForImport(sProjName, out strTextFileNameForBulkInsert);
                if (sErrorMsg.Length > 0)
                    goto Err; ;


                strWorkDir = Path.Combine(AOLSysWorkDirModifiedProjectNameConfig, strTextFileNameForBulkInsert);
                sErrorMsg = AppUtils.CheckWorkDir(strWorkDir);
                if (sErrorMsg.Length > 0)
                    goto Err;


                lstValues = new List<string>();


                // The format file is written before any row is built, so a schema failure returns
                // before nodes are touched.
                sErrorMsg = SQLDBUtils.GetSQLSchemaForVarListBulkInsertForCxs(AOLConstants.StringSemicolon, out strSchemaText);
                if (sErrorMsg != "")
                    goto Err;


                sSchemaFormatFilePathName = Path.Combine(strWorkDir, "Schema.fmt");

                sErrorMsg = FileFolderUtils.PutFileContentWithEncoding(sSchemaFormatFilePathName, Encoding.Default, strSchemaText);
                if (sErrorMsg.Length > 0)
                    goto Err;


                // One array is reused for every row; string.Join copies its current contents into
                // a new string, so overwriting it for the next node is harmless.
                lst2 = new string[SHIFT];
                lst2Head = new string[SHIFT];

                lstValues.Clear();
                lst2Head[0] = "ID";
                lst2Head[1] = "ParentID";
                lst2Head[2] = "NodeType";
                lst2Head[3] = "NodeText";
                lst2Head[4] = "Description";
                lst2Head[5] = "Value";
                lst2Head[6] = "Units";
                lst2Head[7] = "UnitsType";
                lst2Head[8] = "UnitRow";
                lst2Head[9] = "UnitCol";
                lst2Head[10] = "ObjectType";
                lst2Head[11] = "Spec";
                lst2Head[12] = "LongName";
                lst2Head[13] = "XID";

                // The header is the first line of the file; the bulk insert uses firstrow = 2 so
                // it is skipped.
                lstValues.Add(string.Join(AOLConstants.StringSemicolon, lst2Head));

                // For these model types with top HEO subflowsheets, the spec type of each HEO
                // variable whose spec is not fixed yet is read from the case before rows are
                // built.
                if (AOLCxsNode.m_ModelType == ModelTypeEnum.HSC || AOLCxsNode.m_ModelType == ModelTypeEnum.HSCZ)
                {
                    if (AOLCxsNode.NumberOfTopHEOSubflowsheets > 0)
                    {
                        List<string> lstHEOAcceptVarsPathAttr = new List<string>();

                        Dictionary<string, short> dicHEOAcceptVarsPathAttr2;
                        Dictionary<string, string> dicHEOAcceptVarsOfSubflowsheet = new Dictionary<string, string>();

                        // Only nodes with IsHEOVariable set and HEOVarSpecFixed clear are queried,
                        // so nodes already fixed in an earlier call are not asked for again.
                        foreach (AOLCxsNode curAOLCxxsNode in CxsUtils.m_dicAOLCxsNodeAll.Values)
                        {
                            if (curAOLCxxsNode.IsHEOVariable == true && curAOLCxxsNode.HEOVarSpecFixed == false)
                            {
                                lstHEOAcceptVarsPathAttr.Add(curAOLCxxsNode.HEOSpecTypePath);
                                // Maps the upper-cased spec path back to the node's PathU; a spec
                                // path that appears twice makes Add throw, which the catch returns
                                // as an error.
                                dicHEOAcceptVarsOfSubflowsheet.Add(curAOLCxxsNode.HEOSpecTypePath.ToUpper(), curAOLCxxsNode.PathU);

                                // Queries go out in batches of 500; for example 1203 variables
                                // give requests of 500 and 500 here and 203 in the tail block
                                // below.
                                if (lstHEOAcceptVarsPathAttr.Count >= 500)
                                {
                                    sErrorMsg = CxsUtils.GetIntegerValuesForAListOfPaths(m_CxsCase,
                                                                                         lstHEOAcceptVarsPathAttr,
                                                                                         out dicHEOAcceptVarsPathAttr2);
                                    if (sErrorMsg != "")
                                        goto Err;

                                    // Each key of the result is looked up in the upper-cased map,
                                    // so the result must use upper-cased paths; an unknown key
                                    // throws KeyNotFoundException and is reported.
                                    foreach (string sHEOPath in dicHEOAcceptVarsPathAttr2.Keys.ToList())
                                    {
                                        AOLCxsNode curAOLCxxsNodee = CxsUtils.m_dicAOLCxsNodeAll[dicHEOAcceptVarsOfSubflowsheet[sHEOPath]];

                                        curAOLCxxsNodee.SpecType = dicHEOAcceptVarsPathAttr2[sHEOPath];
                                        curAOLCxxsNodee.HEOVarSpecFixed = true;

                                    }

                                    // All three collections are emptied after each batch so the
                                    // next batch starts from the next variable.
                                    lstHEOAcceptVarsPathAttr.Clear();
                                    dicHEOAcceptVarsPathAttr2.Clear();
                                    dicHEOAcceptVarsOfSubflowsheet.Clear();

                                }
                            }

                        }

                        // Sends the last partial batch that the 500 limit did not flush.
                        if (lstHEOAcceptVarsPathAttr.Count > 0)
                        {
                            sErrorMsg = CxsUtils.GetIntegerValuesForAListOfPaths(m_CxsCase, lstHEOAcceptVarsPathAttr, out dicHEOAcceptVarsPathAttr2);
                            if (sErrorMsg != "")
                                goto Err;

                            foreach (string sHEOPath in dicHEOAcceptVarsPathAttr2.Keys.ToList())
                            {
                                AOLCxsNode curAOLCxxsNodee = CxsUtils.m_dicAOLCxsNodeAll[dicHEOAcceptVarsOfSubflowsheet[sHEOPath]];

                                curAOLCxxsNodee.SpecType = dicHEOAcceptVarsPathAttr2[sHEOPath];
                                curAOLCxxsNodee.HEOVarSpecFixed = true;
                            }
                        }
                    }
                }
                // lstPathU records the rows added to lstValues so that only those nodes are marked
                // SavedToDB after a successful insert.
                lstPathU.Clear();

                foreach (AOLCxsNode curAOLCxsNode in CxsUtils.m_dicAOLCxsNodeAll.Values)
                {
                    if (curAOLCxsNode.NodeStatus == AOLCxsNodeStatusEnum.ReadyToBeSavedToDB)
                    {
                        lst2[0] = curAOLCxsNode.ID.ToString();
                        // A root node gets parent id 0.
                        if (curAOLCxsNode.Parent == null)
                            lst2[1] = "0";
                        else
                            lst2[1] = curAOLCxsNode.Parent.ID.ToString();
                        lst2[2] = curAOLCxsNode.NodeTypeInDB.ToString();
                        lst2[3] = StringUtils.ToDBReadyString(curAOLCxsNode.Name);


                        // An over-long name stops the whole save with an error, unlike description
                        // and value, which are truncated.
                        if (lst2[3].Length > AOLConstants.MaxNodeTextLength)
                        {

                            sErrorMsg = string.Format(AOLLocalization.Properties.Resources.NodeNameIsTooLongFor, curAOLCxsNode.Name, curAOLCxsNode.Path);
                            goto Err;

                        }
                        lst2[4] = StringUtils.ToDBReadyString(curAOLCxsNode.Description);
                        // Semicolons in descriptions become spaces so they cannot split the row
                        // into extra fields.
                        lst2[4] = lst2[4].Replace(AOLConstants.StringSemicolon, " ");

                        // TruncateStringValue starts from the raw description, not from the
                        // cleaned text, so the cleaning steps are done again afterwards.
                        if (lst2[4].Length > AOLConstants.MaxNodeTextLength)
                        {
                            sErrorMsg = StringUtils.TruncateStringValue(AOLConstants.StringSemicolon,
                                                                        AOLConstants.SemicolonReplacement,
                                                                        curAOLCxsNode.Description,
                                                                        out strET);
                            if (sErrorMsg != "")
                                goto Err;

                            lst2[4] = StringUtils.ToDBReadyString(strET);
                            lst2[4] = lst2[4]?.Replace(AOLConstants.StringSemicolon, " ");
                            string strMsg = "";
                            strMsg = string.Format(AOLLocalization.Properties.Resources.InformationNodeDescriptionIsTooLongAndHasBeenTruncated, curAOLCxsNode.Description);
                            m_Off2OnCallBackAgent.SendMessage(strMsg);


                        }

                        // "\r\n" is replaced first so a Windows line break becomes one space, not
                        // two; for example "1\r\n2" becomes "1 2".
                        lst2[5] = curAOLCxsNode.Value.Replace("\r\n", " ");
                        lst2[5] = lst2[5].Replace("\n", " ");
                        lst2[5] = lst2[5].Replace("\r", " ");

                        lst2[5] = StringUtils.ToDBReadyString(lst2[5]);


                        //use space instead of semicolon can result in info loss
                        lst2[5] = lst2[5].Replace(AOLConstants.StringSemicolon, AOLConstants.SemicolonReplacement);

                        // An over-long value is truncated as well, and the full original value is
                        // sent to the callback agent in the information message.
                        if (lst2[5].Length > AOLConstants.MaxNodeTextLength)
                        {
                            sErrorMsg = StringUtils.TruncateStringValue(AOLConstants.StringSemicolon,
                                                                        AOLConstants.SemicolonReplacement,
                                                                        curAOLCxsNode.Value,
                                                                        out strET);
                            if (sErrorMsg != "")
                                goto Err;

                            lst2[5] = StringUtils.ToDBReadyString(strET);
                            lst2[5] = lst2[5].Replace(AOLConstants.StringSemicolon, AOLConstants.SemicolonReplacement);

                            string strMsg = "";
                            strMsg = string.Format(AOLLocalization.Properties.Resources.InformationNodeValueIsTooLongAndHasBeenTruncated, curAOLCxsNode.Value);
                            m_Off2OnCallBackAgent.SendMessage(strMsg);
                        }

                        // Units and dimension go into the row as they are; unlike name,
                        // description and value, they are not passed through ToDBReadyString.
                        lst2[6] = curAOLCxsNode.Units;
                        lst2[7] = curAOLCxsNode.Dimension;
                        lst2[8] = curAOLCxsNode.UnitRow.ToString();
                        lst2[9] = curAOLCxsNode.UnitCol.ToString();
                        lst2[10] = curAOLCxsNode.ObjectType.ToString();
                        lst2[11] = curAOLCxsNode.SpecType.ToString();
                        lst2[12] = StringUtils.ToDBReadyString(curAOLCxsNode.Path);
                        lst2[13] = curAOLCxsNode.XID.ToString();








                        // Rows are joined with the same separator that fieldterminator names in
                        // the bulk insert statement; they must match or the columns shift.
                        lstValues.Add(string.Join(AOLConstants.StringSemicolon, lst2));
                        lstPathU.Add(curAOLCxsNode.PathU);
                    }
                }

                // Rows are joined with "\r\n", which matches the rowterminator given to the bulk
                // insert.
                strText_i = string.Join("\r\n", lstValues);
                sErrorMsg = FileFolderUtils.FixLastStringFieldAndRemoveLeftAndRightDoubleQuoteForSQL(VersionHelper.InternalVersion, AOLConstants.StringSemicolon, lst2Head, ref strText_i);
                if (sErrorMsg != "")
                    goto Err;

                // The data file sits next to Schema.fmt in the same work directory, and both paths
                // go into the SQL statement.
                sFilePathName = Path.Combine(strWorkDir, strTextFileNameForBulkInsert + ".txt");
                sErrorMsg = FileFolderUtils.PutFileContent(sFilePathName, strText_i);

                // Any error from writing the file is replaced by a message that names the file
                // path.
                if (sErrorMsg.Length > 0)
                {
                    sErrorMsg = string.Format(AOLLocalization.Properties.Resources.FailedToWriteToFile, sFilePathName);
                    goto Err;
                }

        

                // Single quotes in both paths are doubled so the paths stay valid inside the SQL
                // string literals.
                strSQL = $"bulk insert VarList from '{sFilePathName.Replace("'", "''")}' with (fieldterminator = ';', rowterminator = '\\r\\n',  firstrow = 2, FORMATFILE  = '{sSchemaFormatFilePathName.Replace("'", "''")}')";

                sErrorMsg = SQLDBUtils.ExecuteNonQuery(cn, strSQL);
                if (sErrorMsg.Length > 0)
                    goto Err;

                // Counters and statuses are updated only after the insert succeeds, so a failed
                // insert changes no node.
                m_NumberOfNodesProcessed += lstPathU.Count;
                m_NumberOfNodesProcessedInCurrentModelLoad += lstPathU.Count;

                strText = DateTime.Now.ToString(System.Threading.Thread.CurrentThread.CurrentUICulture) + "   " + string.Format(AOLLocalization.Properties.Resources.NodesProcessed, m_NumberOfNodesProcessed.ToString());
                SendOff2OnMessage(strText);
                // Marking nodes SavedToDB is what lets RemoveCompletedNode and later saves tell
                // them apart from rows still waiting.
                foreach (string s_i in lstPathU)
                {
                    CxsUtils.m_dicAOLCxsNodeAll[s_i].NodeStatus = AOLCxsNodeStatusEnum.SavedToDB;
                }
                // The ready counter is reset because all ready nodes were saved in this call;
                // FetchAttributesForALevel compares it against the commit threshold.
                AOLCxsNode.NumberOfNodesReadyToBeSavedToDB = 0;
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        // The row list is released here on both the success and the error path.
        Err:
            ArrayUtils.NullAStringList(ref lstValues);

            if (sErrorMsg.Length > 0)
                sErrorMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sErrorMsg;

        }



        /// <summary>
        /// Removes every node whose CanBeRemoved is true from its parent and from the shared
        /// dictionary. It then calls itself again, until a pass removes nothing, so nodes that
        /// qualify only after their children are gone are also removed.
        /// </summary>
        public static string RemoveCompletedNode()
        {
            string sErrorMsg = "";
            List<string> lstPathU = null;

            try
            {
                lstPathU = new List<string>();

                // Paths are gathered first because the dictionary cannot be changed while it is
                // being enumerated.
                foreach (AOLCxsNode curAOLCxsNode in CxsUtils.m_dicAOLCxsNodeAll.Values)
                {
                    if (curAOLCxsNode.CanBeRemoved == true)
                    {
                        lstPathU.Add(curAOLCxsNode.PathU);
                    }
                }

                foreach (string sPathU in lstPathU)
                {
                    AOLCxsNode curAOLCxsNode = CxsUtils.m_dicAOLCxsNodeAll[sPathU];
                    AOLCxsNode parentAOLCxsNode = curAOLCxsNode.Parent;

                    // A root node has no parent to detach from, so it is only removed from the
                    // dictionary.
                    if (parentAOLCxsNode != null)
                        parentAOLCxsNode.RemoveANode(curAOLCxsNode);

                    CxsUtils.m_dicAOLCxsNodeAll.Remove(sPathU);

                }
                // Each removing pass costs one more level of recursion; the pass that finds
                // nothing to remove ends it.
                if (lstPathU.Count > 0)
                {
                    sErrorMsg = RemoveCompletedNode();
                    if (sErrorMsg.Length > 0)
                        goto Err;

                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err:
            if (sErrorMsg.Length > 0)
                sErrorMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sErrorMsg;
        }



        /// <summary>
        /// Picks one batch of nodes at iLevel whose status is still Created and splits them into
        /// two lists. Paths containing ".Calculator." or ending in ".Calculator" go into
        /// lstPathUForCalculatorOrUnder, the rest into lstPathU.
        /// </summary>
        public static string CollectPaths(int iLevel, out List<string> lstPathU, out List<string> lstPathUForCalculatorOrUnder)
        {
            string sErrorMsg = "";

            // The out lists are created before the try, so callers always get non-null lists,
            // empty when nothing matches or an error occurs.
            lstPathU = new List<string>();
            lstPathUForCalculatorOrUnder = new List<string>();

            try
            {

                foreach (AOLCxsNode curAOLCxsNode in CxsUtils.m_dicAOLCxsNodeAll.Values)
                {
                    if (curAOLCxsNode.NodeStatus == AOLCxsNodeStatusEnum.Created)
                    {
                        if (curAOLCxsNode.Level == iLevel)
                        {

                            // For example "FS.Calculator.X" and "FS.Calculator" go into the
                            // calculator list, while "FS.Calculators" goes into lstPathU.
                            if (curAOLCxsNode.Path.IndexOf(".Calculator.", StringComparison.InvariantCulture) >= 0)
                            {
                                lstPathUForCalculatorOrUnder.Add(curAOLCxsNode.PathU);
                            }
                            else if (curAOLCxsNode.Path.EndsWith(".Calculator", StringComparison.InvariantCulture) == true)
                            {
                                lstPathUForCalculatorOrUnder.Add(curAOLCxsNode.PathU);
                            }
                            else
                            {
                                lstPathU.Add(curAOLCxsNode.PathU);
                            }

                            // Collection stops once either list reaches the batch cap, so one
                            // batch may hold up to the cap in each list.
                            if (lstPathU.Count >= AOLConstants.MaxNumberOfNodesPerBatch ||
                                lstPathUForCalculatorOrUnder.Count >= AOLConstants.MaxNumberOfNodesPerBatch)
                            {
                                break;
                            }



                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sErrorMsg.Length > 0)
                sErrorMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sErrorMsg;
        }

        /// <summary>
        /// Opens the model file as m_CxsCase, launching and attaching the simulator as the model
        /// type needs, records the simulator process id and sets the window visibility.
        /// </summary>
        public static string OpenModelFile(string sOffDir,
                                           short iModelType,
                                           bool bHasHEOSubflowsheetFromUserInput,
                                           string sModelName,
                                           int nSecondsToWaitAfterOpen)
        {
            string sErrorMsg = "";

            bool bAppearsAsIfActivePropertiesWasOpen = false;

            ModelTypeEnum xModelType;

            string sFilePathName;
            string strNewWorkingDir = "";
            string strModelNameShort = "";
            string sLockFilePathName;
            string sAMAppFile = "";
            string sAMAppName = "";

            object oAMApp = null;
            object xAPlusDocCall = null;

            bool bAPlus = true;

            System.Collections.Generic.List<int> lstAspenAMPIDs = new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<string> lstAspenAMWindowNames = new System.Collections.Generic.List<string>();

            // With 500 ms between tries, the HYSYS visibility loop below waits up to about five
            // minutes before it gives up.
            int MAX_RETRY = 600;


            try
            {
                xModelType = (ModelTypeEnum)iModelType;

                // Runs first for every model type, before any simulator is started.
                sErrorMsg = AMModelUtils.DeleteAMWorkingDirectoryRegValueIfFolderDoesNotExist(xModelType);
                if (sErrorMsg != "")
                    goto Err;

                sFilePathName = Path.Combine(sOffDir, sModelName);


                // Only when iModelType is 4 is the modeler application launched here and its
                // active document kept in xAPlusDocCall.
                if (iModelType == 4)
                {
                    sErrorMsg = AMModelUtils.GetAMAppType(xModelType, out sAMAppFile);
                    if (sErrorMsg != "")
                        goto Err;


                    sErrorMsg = AMModelUtils.GetAMAppName(xModelType, out sAMAppName);
                    if (sErrorMsg != "")
                        goto Err;


                    // The working folder is named after the model without its extension; for
                    // example "Plant.acm" gives "AM_Plant" under sOffDir.
                    strModelNameShort = Path.ChangeExtension(sModelName, null);
                    strNewWorkingDir = Path.Combine(sOffDir, "AM_" + strModelNameShort);

                    if (Directory.Exists(strNewWorkingDir) == false)
                    {
                        Directory.CreateDirectory(strNewWorkingDir);
                    }

                    // A leftover lock file is deleted first; if it is still there afterwards, the
                    // model is treated as already open elsewhere and opening stops.
                    sLockFilePathName = Path.Combine(strNewWorkingDir, "AspenAMLock.aml");
                    if (File.Exists(sLockFilePathName) == true)
                        File.Delete(sLockFilePathName);

                    if (File.Exists(sLockFilePathName) == true)
                    {
                        sErrorMsg = string.Format(AOLLocalization.Properties.Resources.IsOpenAlreadyOutsideAspenOnLineUnableToProceedFurther, sAMAppFile);
                        goto Err;
                    }

                    // Earlier processes for this file are cleaned up before the launch; no error
                    // is checked from this call.
                    AMModelUtils.CleanAMProcesses(xModelType, sFilePathName);
                    sErrorMsg = AMModelUtils.LaunchAMModelAndGetObject(xModelType, sFilePathName, out oAMApp, out lstAspenAMPIDs, out lstAspenAMWindowNames);

                    if (sErrorMsg != "")
                        goto Err;

                    // The launched object is cast through the modeler document to its application
                    // so the working folder can be set before the active document is read.
                    AspenCustomModelerLibrary.AspenUtilities xAM = (AspenCustomModelerLibrary.AspenUtilities)((AspenCustomModelerLibrary.IAspenModelerDocument)oAMApp).Application;
                    AspenCustomModelerLibrary.IAspenModeler xAM2 = (AspenCustomModelerLibrary.IAspenModeler)xAM.Application;
                    xAM2.WorkingFolder = strNewWorkingDir;


                    xAPlusDocCall = xAM.ActiveDocument;

                    // A null active document means the model did not open, and an error naming the
                    // application and model is returned.
                    if (xAPlusDocCall == null)
                    {
                        sErrorMsg = string.Format(AOLLocalization.Properties.Resources.ModelFailedToOpen, sAMAppFile, sModelName);
                        goto Err;
                    }
                }

                // A new case object replaces any earlier one, and every later step in this run
                // uses m_CxsCase.
                m_CxsCase = new BelneLia.AspenCxs.CxsCase();


                // Model types outside this list ask the case for the default simulator version
                // before it is opened.
                if (xModelType != ModelTypeEnum.EDR && xModelType != ModelTypeEnum.AUF && xModelType != ModelTypeEnum.HSC && xModelType != ModelTypeEnum.HSCZ && xModelType != ModelTypeEnum.ACMF && xModelType != ModelTypeEnum.AMRF && xModelType != ModelTypeEnum.DYNF)
                {
                    if (bAPlus == true || (xModelType != ModelTypeEnum.BKP && xModelType != ModelTypeEnum.APW && xModelType != ModelTypeEnum.APWZ))
                    {
                        m_CxsCase.VersionRequirements.VersionOption = BelneLia.AspenCxs.CxsVersionOption.cxsVersionSpecify;
                        m_CxsCase.VersionRequirements.VersionString = VersionHelper.DefaultSimulatorExternalVersion;

                    }

                }


                // The case path must be set before any of the launch and attach calls below.
                m_CxsCase.CaseFilePath = sFilePathName;

                //enables simulator RTO checkbox (only for HYSYS)
                if (iModelType == 5 || iModelType == 10)
                {
                    sErrorMsg = HYSYSModelUtils.GetHYSYSRTOFlag(AppContentBase.AOLServiceType, bHasHEOSubflowsheetFromUserInput, false, 0, out bAppearsAsIfActivePropertiesWasOpen);
                    if (sErrorMsg != "")
                        goto Err;

                }

                // Each model type attaches the case in its own way; types not named here fall
                // through to OpenCase.
                if (xModelType == ModelTypeEnum.EDR)
                {
                    sErrorMsg = EDRModelUtils.LaunchAndAttachEDR(sFilePathName, m_CxsCase);
                    if (sErrorMsg != "")
                        goto Err;
                }
                else if (xModelType == ModelTypeEnum.AUF)
                {
                    // Attaches to xAPlusDocCall, which only the iModelType 4 branch above sets.
                    m_CxsCase.AttachToRunningCase(xAPlusDocCall);
                }
                else if (xModelType == ModelTypeEnum.HSC || xModelType == ModelTypeEnum.HSCZ)
                {
                    sErrorMsg = HYSYSModelUtils.LaunchAndAttachHYSYS(sFilePathName, bAppearsAsIfActivePropertiesWasOpen, m_CxsCase);

                    if (sErrorMsg != "")
                        goto Err;
                }
                else if (xModelType == ModelTypeEnum.AMRF || xModelType == ModelTypeEnum.ACMF || xModelType == ModelTypeEnum.DYNF)
                {
                    sErrorMsg = AMModelUtils.LaunchAndAttachToCxs(xModelType, sFilePathName, m_CxsCase, out lstAspenAMPIDs, out lstAspenAMWindowNames);
                    if (sErrorMsg != "")
                        goto Err;
                }
                else
                {
                    if (bAPlus == false && (xModelType == ModelTypeEnum.BKP || xModelType == ModelTypeEnum.APW || xModelType == ModelTypeEnum.APWZ))
                    {
                        sErrorMsg = APlusModelUtils.LaunchAndAttachAPlus(sFilePathName, m_CxsCase);
                        if (sErrorMsg != "")
                            goto Err;
                    }
                    else
                    {
                        m_CxsCase.OpenCase();
                    }

                    
                }

                // Saved after the case is open so the simulator process can be found again later.
                m_Cxs_PID = m_CxsCase.SimulatorProcessId;

                // For HYSYS models an optional pause of nSecondsToWaitAfterOpen seconds, one
                // second per step, follows the open.
                if (xModelType == ModelTypeEnum.HSC || xModelType == ModelTypeEnum.HSCZ)
                {
                    if (nSecondsToWaitAfterOpen > 0)
                    {
                        for (int i = 0; i < nSecondsToWaitAfterOpen; i++)
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                }



                // Non-interactive service types always hide the simulator; interactive ones show
                // it.
                if (AppContentBase.AOLServiceType != AOLServiceRunnerEnum.VisibleInteractive)
                {
                    m_CxsCase.Visible = false;
                }
                else if (xModelType == ModelTypeEnum.HSC || xModelType == ModelTypeEnum.HSCZ)
                {
                    // Setting Visible on HYSYS may throw for a while after opening, so it is tried
                    // up to MAX_RETRY times, and each failure is ignored.
                    int iTry = 0;
                    do
                    {
                        iTry++;

                        try
                        {
                            m_CxsCase.Visible = true;
                            break;
                        }
                        catch (Exception)
                        {

                        }

                        // No sleep follows the last try; if every try fails, the method still
                        // returns success.
                        if (iTry < MAX_RETRY)
                            System.Threading.Thread.Sleep(500);

                    } while (iTry < MAX_RETRY);
                }
                else
                {
                    m_CxsCase.Visible = true;
                }

            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err:
            if (sErrorMsg.Length > 0)
                sErrorMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sErrorMsg;

        }

        /// <summary>
        /// Expands, in rounds, the children of nodes at iLevel that are initialized, not skipped
        /// and not yet expanded, then fetches attributes for the new level. The size of each round
        /// is limited by m_AverageNumberOfAOLCxsNodesInMemory.
        /// </summary>
        public static string ExpandChildrenOfALevel(int iLevel)
        {
            string sErrorMsg = "";
            int iCount;
            List<string> lstPathU = null;

            try
            {
                lstPathU = new List<string>();

                // Each round ends with FetchAttributesForALevel, which saves and prunes nodes, so
                // the next round starts with a smaller dictionary.
                do
                {
                    iCount = 0;
                    lstPathU.Clear();

                    foreach (AOLCxsNode curAOLCxsNode in CxsUtils.m_dicAOLCxsNodeAll.Values)
                    {
                        // Only nodes with a nonzero NumberOfNodesToBeExpanded count, so nodes
                        // without children are never picked.
                        if (curAOLCxsNode.Level == iLevel && curAOLCxsNode.NodeStatus >= AOLCxsNodeStatusEnum.Initialized && curAOLCxsNode.ShouldSkip == false && curAOLCxsNode.ChildrenExpanded == false && curAOLCxsNode.NumberOfNodesToBeExpanded != 0)
                        {
                            iCount += curAOLCxsNode.NumberOfNodesToBeExpanded;
                            lstPathU.Add(curAOLCxsNode.PathU);

                            // The node that crosses the limit is still included; for example 900
                            // nodes, a limit of 1000 and child counts 60 then 50 give 960 then
                            // 1010, so both nodes are expanded.
                            if (CxsUtils.m_dicAOLCxsNodeAll.Count + iCount > m_AverageNumberOfAOLCxsNodesInMemory)
                            {
                                break;
                            }
                        }

                    }
                    // A round that finds nothing to expand ends the loop with success.
                    if (iCount == 0)
                        break;

                    // Expansion runs after the scan so the dictionary is not changed while it is
                    // being enumerated.
                    foreach (string sPathU in lstPathU)
                    {

                        sErrorMsg = CxsUtils.m_dicAOLCxsNodeAll[sPathU].ExpandChildNodes();
                        if (sErrorMsg.Length > 0)
                            goto Err;

                    }

                    // Recursion into the next level; an error from it ends the loop and is
                    // returned.
                    sErrorMsg = FetchAttributesForALevel(iLevel + 1);
                } while (sErrorMsg.Length <= 0);
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err:
            if (sErrorMsg.Length > 0)
                sErrorMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();

            return sErrorMsg;
        }

        /// <summary>
        /// Fetches attributes for all Created nodes at iLevel in batches and saves ready nodes once
        /// enough have gathered. It then prunes finished nodes and expands their children, which
        /// goes one level deeper through ExpandChildrenOfALevel.
        /// </summary>
        public static string FetchAttributesForALevel(int iLevel)
        {
            string sErrorMsg = "";
            List<string> lstPathU = new List<string>();
            List<string> lstPathU1 = null;
            List<string> lstPathU2 = null;


            try
            {

                // The loop ends when CollectPaths finds no Created node at this level, or when a
                // step returns an error.
                do
                {
                    sErrorMsg = CollectPaths(iLevel, out lstPathU1, out lstPathU2);
                    if (sErrorMsg.Length > 0)
                        goto Err;

                    if (lstPathU1.Count + lstPathU2.Count == 0)
                        break;

                    // because of problem for Calculator or under, do one by one for those that have Calculator or under in Path
                    if (lstPathU1.Count > 0)
                    {
                        // Non-calculator paths are fetched with the fourth argument false,
                        // calculator paths below with true.
                        sErrorMsg = CxsUtils.GetAttributesForAListOfPaths(m_CxsCase, iLevel, lstPathU1, false, false);
                        if (sErrorMsg.Length > 0)
                            goto Err;

                    }

                    if (lstPathU2.Count > 0)
                    {
                        sErrorMsg = CxsUtils.GetAttributesForAListOfPaths(m_CxsCase, iLevel, lstPathU2, true, false);
                        if (sErrorMsg.Length > 0)
                            goto Err;
                    }

                    // Saves are grouped until m_MinNumberOfReadyAOLCxsNodesBeforeCommit ready
                    // nodes exist, so each bulk insert carries many rows.
                    if (AOLCxsNode.NumberOfNodesReadyToBeSavedToDB >= m_MinNumberOfReadyAOLCxsNodesBeforeCommit)
                    {
                        sErrorMsg = SaveToVarListDB(ref m_cnVarList);
                        if (sErrorMsg.Length > 0)
                            goto Err;
                    }

                    // Pruning follows the save, so nodes saved just now can leave memory before
                    // the next level is expanded.
                    sErrorMsg = RemoveCompletedNode();
                    if (sErrorMsg.Length > 0)
                        goto Err;

                    sErrorMsg = ExpandChildrenOfALevel(iLevel);

                } while (sErrorMsg.Length <= 0);
            }

            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

        Err:
            if (sErrorMsg.Length > 0)
                sErrorMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();


            return sErrorMsg;

        }

        /// <summary>
        /// Sends a progress message to the callback agent, or appends it as one line to the message
        /// file when no agent is set.
        /// </summary>
        public static void SendOff2OnMessage(string sMessage)
        {
            string sErrorMsg = "";

            try
            {
                if (m_Off2OnCallBackAgent != null)
                {
                    m_Off2OnCallBackAgent.SendMessage(sMessage);
                }
                else
                {
                    // Any failure to get the path or write the file is ignored, so logging to the
                    // file can never stop the caller.
                    try
                    {
                        File.AppendAllText(Off2OnMessageFilePathName, sMessage + "\r\n");

                    }
                    catch (Exception)
                    {

                    }

                }
            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Only an exception from the callback agent gets here; it is rethrown with the routine
            // name added.
            if (sErrorMsg.Length > 0)
            {
                sErrorMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
                throw new Exception(sErrorMsg);
            }

        }

        /// <summary>
        /// Reports a processed-node count with the current time, choosing the given agent first,
        /// then the text output file, then SendOff2OnMessage.
        /// </summary>
        public static string AcknowledgeNumberOfProcessedNodes(ICallBackAgent xCallBackAgentObject, int iNumberOfNodesProcessed)
        {
            string sErrorMsg = "";

            try
            {

                string sMessage = DateTime.Now.ToString(System.Threading.Thread.CurrentThread.CurrentUICulture) + "   " + string.Format(AOLLocalization.Properties.Resources.NodesProcessed, iNumberOfNodesProcessed.ToString());
                if (xCallBackAgentObject != null)
                {
                    xCallBackAgentObject.SendMessage(sMessage);
                }
                else if (string.IsNullOrEmpty(m_OffToOnTextOutpuFilePathName) == false)
                {
                    FileFolderUtils.AppendTextToFile(m_OffToOnTextOutpuFilePathName, sMessage);
                }
                else
                {
                    // SendOff2OnMessage may throw; the catch below turns that into the returned
                    // error string.
                    SendOff2OnMessage(sMessage);
                }

            }
            catch (Exception ex)
            {
                sErrorMsg = ex.Message + "\r\n" + ex.StackTrace;
            }

            // Unlike SendOff2OnMessage, this method returns the error text and never rethrows.
            if (sErrorMsg.Length > 0)
            {
                sErrorMsg += "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return sErrorMsg;

        }

    }
}
