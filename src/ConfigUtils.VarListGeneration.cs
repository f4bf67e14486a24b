/*
 * Builds a model's variable list in a SQL Server database file and drives the offline-to-online
 * run around it. OffToOnInsimulator reads the model's attributes and sends A+ models run in EO
 * mode to OffToOnInsimulatorAPEO. Other models get include flags, a list filled through
 * GenerateVariableList, trimmed AI block paths and dangling-reference checks. GenerateVariableList
 * writes into a temporary database, then hands off to FinalizeVarListDBOnSuccess or
 * FinalizeVarListDBOnError; all three share the static connection m_cnVarList and the m_VarDB path
 * fields. The EO branch walks the case tree recursively through ProcessABlock and ProcessBlocks,
 * using buffers set up by InitializationForAPEOOff2On. Every method returns an empty string on
 * success, otherwise the error text followed by a Routine= line naming the class and the method
 * signature.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using AOLLocalization.Properties;
using BelneLia.AspenCxs;

namespace WelraRel
{
    public partial class ConfigUtils
    {
        /// <summary>
        /// Creates a temporary variable database, fills it from the model tree and promotes it to
        /// the final file name. m_ModelType is read here but never assigned, so it must already
        /// hold the current model's type. Every failure jumps to EndPoint, where
        /// FinalizeVarListDBOnError runs before the Routine suffix is added.
        /// </summary>
        public static string GenerateVariableList(IAOLConfig xTheConfig, short iModelType,
            string sModelName, string sOnDir, int iWaitTime)
        {
            string sRet = "";
            try
            {
                if (AppContentBase.AOLApplicationType == AOLAppTypeEnum.StandaloneClient)
                {
                    // Only the standalone client announces the opened model; every run then
                    // announces that list generation has started.
                    SendOff2OnMessage((string.Format(Resources.ModelOpened, sModelName)));
                }
                SendOff2OnMessage((Resources.GeneratingModelVariableList));
                // Gets the final database and file names. The final paths built from them are
                // where FinalizeVarListDBOnSuccess moves the result, and what
                // FinalizeVarListDBOnError deletes.
                sRet = FileFolderUtils.GetVarListDBName(iModelType, 1, sModelName, 
                    out string sDBName, out string sDBDataFileName, out string sDBLogFileName);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                m_VarDBDataFilePathNameFinal = Path.Combine(sOnDir, sDBDataFileName);
                m_VarDBLogFilePathNameFinal = Path.Combine(sOnDir, sDBLogFileName);
                // A final data file left from an earlier generation is first detached from the
                // server, so the server no longer holds it, and then its files are deleted.
                if (File.Exists(m_VarDBDataFilePathNameFinal))
                {
                    SQLDBUtils.DetachDBAfterConnectionClosureByProjectNameDataFilePathName(xTheConfig.ProjectName,
                        m_VarDBDataFilePathNameFinal);
                    sRet = xTheConfig.DeleteSQLDBFiles(m_VarDBDataFilePathNameFinal);
                }

                // m_ModelName is set before the temporary names are derived from it; the helper
                // writes straight into the m_VarDB name fields.
                m_ModelName = sModelName;
                sRet = StringUtils.GetTempVarListDBname(m_ModelName,
                    out m_VarDBName, out m_VarDBDataFileName, out m_VarDBLogFileName);
                if (sRet.Length > 0)
                {
                    goto EndPoint;
                }

                // Leftover temporary files with the same names are removed so CreateVarDB starts
                // from nothing. A failure to delete either file stops the run.
                m_VarDBPath = sOnDir;
                m_VarDBDataFilePathName = Path.Combine(sOnDir, m_VarDBDataFileName);
                m_VarDBLogFilePathName = Path.Combine(sOnDir, m_VarDBLogFileName);
                sRet = xTheConfig.DeleteFileIfExists(m_VarDBDataFilePathName);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                sRet = xTheConfig.DeleteFileIfExists(m_VarDBLogFilePathName);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                sRet = AppUtils.CreateVarDB(xTheConfig.ProjectName, sOnDir, m_VarDBDataFileName, m_VarDBLogFileName);
                if (sRet.Length > 0)
                {
                    goto EndPoint;
                }

                // The connection is kept in the static m_cnVarList, which
                // FinalizeVarListDBOnSuccess and FinalizeVarListDBOnError later close.
                sRet = SQLDBUtils.ConnectToDBByProjectNameDataFilePathName(xTheConfig.ProjectName, m_VarDBDataFilePathName, out m_cnVarList);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                // Resets the per-run collections and the static counters on AOLCxsNode so that ids
                // restart at 0 and nodes from an earlier model do not carry into this list. The
                // Top node is created only after this reset.
                m_lstKey = new List<string>();
                m_dicNode = new Dictionary<string, ModelVariable>();
                AOLCxsNode.NextID = 0;
                AOLCxsNode.NumberOfNodesReadyToBeSavedToDB = 0;
                CxsUtils.m_dicAOLCxsNodeAll = new Dictionary<string, AOLCxsNode>();
                m_TopAOLCxsNode = new AOLCxsNode(0, null, "Top", "Top");
                // The tree walk starts at level 0. It runs after the Top node exists and before
                // SaveToVarListDB.
                sRet = FetchAttributesForALevel(0);
                if (sRet.Length > 0)
                {
                    goto EndPoint;
                }

                // A save failure is also sent to the client. The send is wrapped so that a failing
                // callback cannot replace the save error that is returned.
                sRet = SaveToVarListDB(ref m_cnVarList);
                if (sRet.Length > 0)
                {
                    try
                    {
                        SendOff2OnMessage((sRet));
                    }
                    catch (Exception Ex)
                    {
                        //DO NOTHING
                    }

                    goto EndPoint;
                }

                sRet = RemoveCompletedNode();
                if (sRet.Length > 0)
                {
                    goto EndPoint;
                }

                // Checks the shared m_ModelType field, not the iModelType parameter. For BKP, APW
                // and APWZ models a positive iWaitTime blocks the thread in one-second sleeps, so
                // an iWaitTime of 5 waits about 5 seconds. OffToOnInsimulator passes 0, which
                // skips the wait.
                if ((m_ModelType == ModelTypeEnum.BKP) || (m_ModelType == ModelTypeEnum.APW) ||
                    (m_ModelType == ModelTypeEnum.APWZ))
                {
                    if (iWaitTime > 0)
                    {
                        SendOff2OnMessage(string.Format(Resources.WaitingSecondsBeforeClosingModel, iWaitTime));
                        for (int Index = 0; Index < iWaitTime; Index++)
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                }

                // Success ends by closing the connection and moving the temporary database to the
                // final name. An error from that step still passes through EndPoint.
                sRet = FinalizeVarListDBOnSuccess();
            }
            catch (Exception Ex)
            {
                sRet = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            // Any non-empty sRet triggers FinalizeVarListDBOnError, whether a step returned it or
            // it was built from a caught exception. The cleanup's own result is not added to sRet.
            EndPoint:
            if (sRet != "")
            {
                FinalizeVarListDBOnError();
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name +
                       "." +
                       System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return (sRet);
        }

        /// <summary>
        /// Closes the shared connection and passes the temporary and final data file paths to
        /// FileFolderUtils.MoveSQLDBFiles. When m_cnVarList is null it does nothing and returns an
        /// empty string, so it has to run while the connection from GenerateVariableList is still
        /// open.
        /// </summary>
        public static string FinalizeVarListDBOnSuccess()
        {
            string sRet = "";
            try
            {
                if (m_cnVarList == null)
                {
                    goto EndPoint;
                }
                // The connection is closed before the move so the files are no longer in use
                // through it.
                SQLDBUtils.CloseDBConnection(ref m_cnVarList,true);
                sRet = FileFolderUtils.MoveSQLDBFiles(m_VarDBDataFilePathName, m_VarDBDataFilePathNameFinal);
            }
            catch (Exception Ex)
            {
                sRet = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            EndPoint:
            if (sRet != "")
            {
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return (sRet);
        }

        /// <summary>
        /// Closes the shared connection and deletes the final data and log files, not the temporary
        /// ones. When m_cnVarList is null it returns at once without deleting anything.
        /// </summary>
        public static string FinalizeVarListDBOnError()
        {
            string sRet = "";
            try
            {
                if (m_cnVarList == null)
                {
                    goto EndPoint;
                }

                SQLDBUtils.CloseDBConnection(ref m_cnVarList, true);
                // The two files are checked separately, so a missing data file does not stop the
                // log file from being removed. A delete that throws skips whatever follows it and
                // is reported in sRet.
                if (File.Exists(m_VarDBDataFilePathNameFinal))
                {
                    File.Delete(m_VarDBDataFilePathNameFinal);
                }
                if (File.Exists(m_VarDBLogFilePathNameFinal))
                {
                    File.Delete(m_VarDBLogFilePathNameFinal);
                }
            }
            catch (Exception Ex)
            {
                sRet = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            EndPoint:
            if (sRet != "")
            {
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name +
                       "." +
                       System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return (sRet);
        }

        /// <summary>
        /// Releases the shared state a generation run leaves behind. The node dictionary, key list
        /// and node map are cleared and set to null, the callback agent is dropped and both
        /// processed-node counters go to 0. The null checks let it run more than once. It does not
        /// touch m_cnVarList or any database file.
        /// </summary>
        public static string CleanUpAfterVariableListGeneration()
        {
            string sRet = "";
            try
            {
                if (CxsUtils.m_dicAOLCxsNodeAll != null)
                {
                    CxsUtils.m_dicAOLCxsNodeAll.Clear();
                    CxsUtils.m_dicAOLCxsNodeAll = null;
                }

                if (m_lstKey != null)
                {
                    m_lstKey.Clear();
                    m_lstKey = null;
                }

                if (m_dicNode != null)
                {
                    m_dicNode.Clear();
                    m_dicNode = null;
                }
               
                m_Off2OnCallBackAgent = null;
                m_NumberOfNodesProcessed = 0;
                m_NumberOfNodesProcessedInCurrentModelLoad = 0;
            }
            catch (Exception Ex)
            {
                sRet = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return (sRet);
        }

        /// <summary>
        /// Runs the offline-to-online step for the model with id iMID. The model's folders and run
        /// method come from the config. A+ models whose run method is EO go to
        /// OffToOnInsimulatorAPEO, whose result passes straight to EndPoint. Other models get, in
        /// order, include flags, initialization, GenerateVariableList, AI block trimming and
        /// dangling-reference checks. On error, the temporary database at m_VarDBDataFilePathName
        /// is detached and deleted.
        /// </summary>
        public static string OffToOnInsimulator(ProjInfo xProjInfo, UnitsGroup xUnitsGroup, CxsCase xCxsCase,
            IAOLConfig xTheConfig, string sClientFolderName,bool bGenBoth, int iMID, int iMaxNumberOfNodesPerBatch,
            ref ICallBackAgent xCallBackAgent, bool bRefreshUnits)
        {
            string sRet = "";
            sRet = "";
            bool bDynamic = false;
            bool bCallCenter = false;
            // Starts as true so that an exit before the flag is sampled leaves m_CxsInUse
            // untouched at the end. The EO branch always exits that way.
            bool bCxsInUseBefore = true;
            string sModelName;
            short iModelTypeInShort;
            string sModelPath;
            string sModelDescription;
            string sOffDir;
            string sOnDir;
            try
            {
                // Cleared first so that the cleanup at EndPoint does not act on a database path
                // left by an earlier run.
                m_VarDBDataFilePathName = "";
                CallBackAgent.SendMessageBack(xCallBackAgent, Resources.StartingOfflineToOnlineOperation);
                sRet = xTheConfig.GetModelAttrsByMID(iMID, out short iOLEMethod, out bool bImportMethod,
                    out sModelName, out sOffDir, out sOnDir, out string sRank, out sModelDescription);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                // An empty model name becomes an error, because every later file name is derived
                // from it.
                if (sModelName == "")
                {
                    sRet = Resources.RetrievedModelNameIsEmpty;
                    goto EndPoint;
                }

                // This model's dynamic baseline text file is located and deleted before anything
                // is generated.
                sRet =
                    xTheConfig.DynamicModelBaselineTextFilePathName(sOnDir, sModelName,
                        out string sDynamicModelBaselineFileName);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                sRet = xTheConfig.DeleteFileIfExists(sDynamicModelBaselineFileName);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                // The model type is derived from the model name, while the run method is the
                // stored OLE method value cast to APlusRunType.
                iModelTypeInShort = TypeUtils.GetModelType(sModelName);
                ModelTypeEnum iModelType = (ModelTypeEnum) iModelTypeInShort;
                APlusRunType iAPlusRunType = (APlusRunType) iOLEMethod;
                if ((iModelType == ModelTypeEnum.BKP) || (iModelType == ModelTypeEnum.APW) ||
                    (iModelType == ModelTypeEnum.APWZ))
                {
                    if (iAPlusRunType == APlusRunType.EO)
                    {
                        sRet = OffToOnInsimulatorAPEO(xProjInfo, xUnitsGroup, xCxsCase, xTheConfig, sClientFolderName,
                            iMID, sModelName,
                            iModelTypeInShort, sOffDir, sOnDir, iMaxNumberOfNodesPerBatch, ref xCallBackAgent);

                        goto EndPoint;
                    }
                }

                // Sets the shared include flags for this model; only HSC and HSCZ models read them
                // from the config.
                sRet = SetIncludeFlags(xTheConfig, sModelName, iModelType);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                // The busy flag that InitializationForOff2On sets for this run is cleared when the
                // run ends (below), so the next run in the same process is not refused.
                bCxsInUseBefore = m_CxsInUse;
                sRet = InitializationForOff2On(iModelTypeInShort, sOffDir, sOnDir, iMaxNumberOfNodesPerBatch,
                    ref xCallBackAgent);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                // The case object is stored in m_CxsCase, which TrimPathToAIBlock and the
                // variable-list steps read.
                m_CxsCase = xCxsCase;
                // For HSC and HSCZ models the run mode is compared with "Dynamic" ignoring case,
                // the HYSYS objects are collected and the Models table is updated. The ref
                // arguments let that update fill the static HEO lists on AOLCxsNode.
                if ((m_ModelType == ModelTypeEnum.HSC) || (m_ModelType == ModelTypeEnum.HSCZ))
                {
                    bDynamic = m_CxsCase.Solver.RunMode.Equals("Dynamic", System.StringComparison.InvariantCultureIgnoreCase);
                    sRet = HYSYSModelUtils.CollectHYSYSObjectsForStandAlone(m_CxsCase, out sModelPath, out bCallCenter);
                    if (sRet != "")
                    {
                        goto EndPoint;
                    }

                    sRet = xTheConfig.UpdateModelsTableDuringOff2On(sModelName, m_ModelType, sModelPath, bDynamic,
                        bCallCenter, ref AOLCxsNode.NumberOfTopHEOSubflowsheets, ref AOLCxsNode.m_lstTopHEOSubflowsheet,
                        ref AOLCxsNode.m_lstHEOVarPrefix, ref AOLCxsNode.m_lstPreviousXID);
                    if (sRet != "")
                    {
                        goto EndPoint;
                    }
                }

                // Passes a wait time of 0, so there is no pause before the final move.
                sRet = GenerateVariableList(xTheConfig, iModelTypeInShort, sModelName, sOnDir, 0);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                List<string> lstPathToAIBlock;
                List<string> lstAIBlockCfgXML;
                // Trimming runs only when AI block paths were collected. TrimPathToAIBlock
                // rewrites m_lstPathToAIBlock in place, and that field is what the Models table
                // update below stores.
                if (m_lstPathToAIBlock.Count > 0)
                {
                    sRet = TrimPathToAIBlock(iModelType, out lstPathToAIBlock, out lstAIBlockCfgXML);
                    if (sRet != "")
                    {
                        goto EndPoint;
                    }
                }

                // Runs even when the path list is empty, so an empty list is stored too.
                sRet = xTheConfig.UpdatePathToAIBlockCfgXMLInModelsTable(sModelName, m_ModelType, m_lstPathToAIBlock);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                List<string> lstMessagesFull = new List<string>();
                List<string> lstMessages;
                bool bAlternativeWayRequired = false;
                // The Cxs-only dangling check runs first; the config check follows with
                // bAlternativeWayRequired set to false.
                sRet = CxsUtils.CheckDanglingVariablesUsingCxsOnly(xCxsCase, lstMessagesFull, out lstMessages);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                sRet = xTheConfig.ChkDanglingVarRef(sClientFolderName, bAlternativeWayRequired, out string sErrDesc);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                SendOff2OnMessage((Resources.ModelVariableListGenerated));
            }
            catch (Exception Ex)
            {
                sRet = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            // On failure the Routine suffix is added first, then any temporary database file is
            // detached and deleted. Errors from that cleanup are appended to sRet instead of
            // replacing it.
            EndPoint:
            if (sRet != "")
            {
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       System.Reflection.MethodBase.GetCurrentMethod().ToString();
                try
                {
                    string sRet2;
                    if (File.Exists(m_VarDBDataFilePathName))
                    {
                        SQLDBUtils.DetachDBAfterConnectionClosureByProjectNameDataFilePathName(xTheConfig.ProjectName,
                            m_VarDBDataFilePathName);
                        sRet2 = FileFolderUtils.DeleteSQLDBFiles(m_VarDBDataFilePathName);
                        if (sRet2 != "")
                        {
                            sRet = sRet + "\r\n" + sRet2;
                        }
                    }
                }
                catch (Exception Ex)
                {
                    sRet = sRet + "\r\n" + Ex.Message + "\r\n" + Ex.StackTrace;
                }
            }

            // The flag is cleared only when it was false before this run, so a run entered while
            // it was already set leaves it set.
            if (!bCxsInUseBefore)
                m_CxsInUse = false;

            return (sRet);
        }

        /// <summary>
        /// Keeps only the AI block paths for which a configuration XML was found. HSC and HSCZ
        /// models ask HYSYSModelUtils, all others ask APlusModelUtils. Each result is paired by
        /// index with m_lstPathToAIBlock, and a pair is kept only when its XML is non-empty: paths
        /// A, B, C with XML "x", "", "y" give A and C. The kept paths replace the contents of
        /// m_lstPathToAIBlock. Both out lists start empty.
        /// </summary>
        public static string TrimPathToAIBlock(ModelTypeEnum iModelTypeInEnum, out List<string> lstPathToAIBlock,
            out List<string> lstAIBlockCfgXML)
        {
            string sRet = "";
            lstPathToAIBlock = new List<string>();
            lstAIBlockCfgXML = new List<string>();
            try
            {
                if (m_lstPathToAIBlock.Count > 0)
                {
                    List<string> lstAIBlockCfgXMLTemp;
                    if ((iModelTypeInEnum == ModelTypeEnum.HSC) || (iModelTypeInEnum == ModelTypeEnum.HSCZ))
                    {
                        sRet = HYSYSModelUtils.GetAIBlockCfgXML(m_CxsCase, m_lstPathToAIBlock, out lstAIBlockCfgXMLTemp);
                        if (sRet != "")
                        {
                            goto Finialize;
                        }
                    }
                    else
                    {
                        sRet = APlusModelUtils.GetAIBlockCfgXML(m_CxsCase, m_lstPathToAIBlock, out lstAIBlockCfgXMLTemp);
                        if (sRet != "")
                        {
                            goto Finialize;
                        }
                    }

                    for (int Index = 0; Index < lstAIBlockCfgXMLTemp.Count; Index++)
                    {
                        if (!string.IsNullOrEmpty(lstAIBlockCfgXMLTemp[Index]))
                        {
                            // a valid full path name found
                            lstPathToAIBlock.Add(m_lstPathToAIBlock[Index]);
                            lstAIBlockCfgXML.Add(lstAIBlockCfgXMLTemp[Index]);
                        }
                    }

                    // The shared list is cleared and refilled only after the lookup succeeded. An
                    // error leaves through Finialize first and leaves the list as it was.
                    m_lstPathToAIBlock.Clear();
                    for (int Index = 0; Index < lstPathToAIBlock.Count; Index++)
                    {
                        m_lstPathToAIBlock.Add(lstPathToAIBlock[Index]);
                    }
                }

            }
            catch (Exception Ex)
            {
                sRet = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            Finialize:
            if (sRet != "")
            {
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return (sRet);
        }

        /// <summary>
        /// Resets the four include flags to their defaults: component-wise info, performance tables
        /// and calculator off, top-level EO variables on. For HSC and HSCZ models it then replaces
        /// them with the values the config holds for this model; every other type keeps the
        /// defaults. If the config read fails, the defaults are already in place when the error is
        /// returned.
        /// </summary>
        private static string SetIncludeFlags(IAOLConfig xTheConfig, string sModelName, ModelTypeEnum iModelType)
        {
            string sRet = "";
            try
            {
                m_IncludeComponentWiseInfo = false;
                m_IncludePerformanceTables = false;
                m_IncludeCalulator = false;
                m_IncludeTopLevelEOVars = true;
                switch (iModelType)
                {
                    case ModelTypeEnum.HSC:
                    case ModelTypeEnum.HSCZ:
                    {
                        sRet = xTheConfig.GetIncludeFlags(sModelName, iModelType,
                            out bool bIncludeComponentWiseInfo,
                            out bool bIncludePerformanceTables,
                            out bool bIncludeCalculator,
                            out bool bIncludeTopLevelEOVars);
                        if (sRet != "")
                        {
                            goto EndPoint;
                        }

                        m_IncludeComponentWiseInfo = bIncludeComponentWiseInfo;
                        m_IncludePerformanceTables = bIncludePerformanceTables;
                        m_IncludeCalulator = bIncludeCalculator;
                        m_IncludeTopLevelEOVars = bIncludeTopLevelEOVars;
                        break;
                    }
                }
            }
            catch (Exception Ex)
            {
                sRet = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            EndPoint:
            if (sRet.Length > 0)
            {
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name +
                       "." +
                       System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return (sRet);
        }

        /// <summary>
        /// Allocates the parallel per-node buffers for the EO walk, each with
        /// AOLConstants.MaxAPEOBufferPlusOne entries. It also resets the node counters, stores the
        /// callback agent and sets the path delimiter to a dot. The arrays are replaced rather than
        /// cleared, so each call starts with fresh buffers. It must run before ProcessABlock, which
        /// builds paths with m_EODelimiter.
        /// </summary>
        public static string InitializationForAPEOOff2On(ref ICallBackAgent xCallBackAgentObject)
        {
            string sRet = "";
            try
            {
                m_arrParentID = new int[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrNodeType = new short[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrNodeText = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrValue = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrPhysicalTypeDisplayName = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrUnits = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrUnitRow = new int[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrUnitCol = new int[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrObjectType = new int[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrBoundType = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrSpec = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrUpperBound = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrLowerBound = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrStepBound = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrXID = new int[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrLongName = new string[AOLConstants.MaxAPEOBufferPlusOne];
                m_arrID = new int[AOLConstants.MaxAPEOBufferPlusOne];
                m_nNodes = 0;
                m_NumberOfNodesProcessed = 0;
                m_Off2OnCallBackAgent = xCallBackAgentObject;
                m_EODelimiter = ".";
            }
            catch (Exception Ex)
            {
                sRet = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            if (sRet != "")
            {
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return (sRet);
        }

        /// <summary>
        /// Produces the variable list for A+ models run in EO mode. For the EO paradigm it
        /// synchronizes EO, exports the .inp and .appdf files into the offline folder, and copies
        /// each one that exists into the model's folder under sOnDir. It then runs the online
        /// update command, recreates the variable database, walks the EO flowsheet through
        /// ProcessABlock, commits buffered rows, saves the variable count and checks dangling
        /// references. EndPoint closes the connection on every exit path.
        /// </summary>
        public static string OffToOnInsimulatorAPEO(ProjInfo xProjInfo, UnitsGroup xUnitsGroup, CxsCase xCxsCase,
            IAOLConfig xTheConfig, string sClientFolderName,  int iMID, string sModelName, short iModelType, string sOffDir,
            string sOnDir, int iMaxNumberOfNodesPerBatch,
            ref ICallBackAgent xCallBackAgent)
        {
            string sRet = "";
            string sDBName;
            string sDBDataFileName;
            string sDBLogFileName;
            int iNodesSaved = 0;
            int iNodesFound = 0;
            string sSQL;
            string sDir;
            string sInpFilePathName;
            string sInDataPathName;
            string sInpFileName;
            string sAppDefFileName;
            bool bCreatedMIDDir = false;
            try
            {
                sRet = StringUtils.ModelNameToModelFolderName(sModelName, out sDir);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                // File names come from the model name without its extension: a model named M.bkp
                // gives M.inp and M.appdf in sOffDir.
                string sModelNameWithoutExtension = Path.GetFileNameWithoutExtension(sModelName);
                sInpFileName = sModelNameWithoutExtension + ".inp";
                sAppDefFileName = sModelNameWithoutExtension + ".appdf";
                sInpFilePathName = Path.Combine(sOffDir, sInpFileName);
                sInDataPathName = Path.Combine(sOffDir, sAppDefFileName);
                sRet = InitializationForAPEOOff2On(ref xCallBackAgent);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                m_CxsCase = xCxsCase;
                sRet = CxsUtils.GetStringValueForAPath(m_CxsCase, AOLConstants.PathToAPlusPARADIGM, out string sAplusType);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                // The export steps run only when the paradigm value read from the case is exactly
                // "EO". Otherwise the update command and the variable walk still run.
                if (sAplusType == "EO")
                {
                    CallBackAgent.SendMessageBack(xCallBackAgent, Resources.SynchronizingEO);
                    sRet = CxsUtils.SyncAPEO();
                    if (sRet != "")
                    {
                        goto EndPoint;
                    }

                    CallBackAgent.SendMessageBack(xCallBackAgent, Resources.EOSynchronizationCompleted);
                    CallBackAgent.SendMessageBack(xCallBackAgent, Resources.ExportingInpFile);
                    sRet = CxsUtils.ExportAPInp(sInpFilePathName);
                    if (sRet != "")
                    {
                        goto EndPoint;
                    }

                    if (File.Exists(sInpFilePathName))
                    {
                        sRet = xTheConfig.CheckDir(sOnDir);
                        if (sRet != "")
                        {
                            goto EndPoint;
                        }

                        sRet = xTheConfig.CheckDir(Path.Combine(sOnDir, sDir));
                        if (sRet != "")
                        {
                            goto EndPoint;
                        }

                        // Marks the model folder as checked so the .appdf copy below does not
                        // check the folders again.
                        bCreatedMIDDir = true;
                        sRet = xTheConfig.CopyFile(sInpFilePathName, Path.Combine(sOnDir, sDir, sInpFileName), true);
                        if (sRet != "")
                        {
                            goto EndPoint;
                        }
                    }

                    CallBackAgent.SendMessageBack(xCallBackAgent, Resources.InpFileExported);

                    CallBackAgent.SendMessageBack(xCallBackAgent, Resources.ExportingAppdfFile);
                    sRet = CxsUtils.ExportAPAppdf(sInDataPathName);
                    if (sRet != "")
                    {
                        goto EndPoint;
                    }

                    // If no .inp file was copied, both folders are checked here before the .appdf
                    // copy.
                    if (File.Exists(sInDataPathName))
                    {
                        if (!bCreatedMIDDir)
                        {
                            sRet = xTheConfig.CheckDir(sOnDir);
                            if (sRet != "")
                            {
                                goto EndPoint;
                            }

                            
                            sRet = xTheConfig.CheckDir(Path.Combine(sOnDir, sDir));
                            if (sRet != "")
                            {
                                goto EndPoint;
                            }
                        }

                        sRet = xTheConfig.CopyFile(sInDataPathName, Path.Combine(sOnDir, sDir, sAppDefFileName), true);
                        if (sRet != "")
                        {
                            goto EndPoint;
                        }
                    }

                    CallBackAgent.SendMessageBack(xCallBackAgent, Resources.AppdfFileExported);
                }

                sRet = xTheConfig.ExecuteUpdateOnLineCommand(sOffDir, sModelName, ref xCallBackAgent);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                CallBackAgent.SendMessageBack(xCallBackAgent, Resources.GeneratingModelVariableList);
                // GetVarListDBName is called with 2 here, where GenerateVariableList passes 1. The
                // database is built directly under these names, with no temporary file and no
                // move.
                sRet = FileFolderUtils.GetVarListDBName(iModelType, 2, sModelName, 
                    out sDBName, out sDBDataFileName, out sDBLogFileName);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                string sVarDBDataFilePathName = Path.Combine(sOnDir, sDBDataFileName);
                // Both files are deleted before CreateVarDB so the database is created anew.
                sRet = xTheConfig.DeleteFileIfExists(sVarDBDataFilePathName);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                sRet = xTheConfig.DeleteFileIfExists(Path.Combine(sOnDir, sDBLogFileName));
                if (sRet != "")
                {
                    goto EndPoint;
                }

                sRet = AppUtils.CreateVarDB(xTheConfig.ProjectName, sOnDir, sDBDataFileName, sDBLogFileName);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                m_VarDBDataFilePathName = Path.Combine(sOnDir, sDBDataFileName);
                m_ModelName = sModelName;
                sRet = SQLDBUtils.ConnectToDBByProjectNameDataFilePathName(xTheConfig.ProjectName, m_VarDBDataFilePathName, out m_cnVarList);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                // Clears VarList so the table holds only the rows this walk writes.
                sRet = SQLDBUtils.ExecuteNonQuery(m_cnVarList, "DELETE FROM VarList");
                if (sRet != "")
                {
                    goto EndPoint;
                }

                // Resets the EO counters before the walk; m_Pos at -1 is the value the commit
                // check below tests against. iNodesFound goes in as the NewID counter, and
                // iNodesSaved as nVars, the count saved below.
                m_APEO_XID = 0;
                m_Pos = -1;
                m_ID = 0;
                AOLCxsNode.m_ProjInfo = xProjInfo;
                sRet = ProcessABlock(xUnitsGroup, "", "Top.appModel.EO Flowsheet.appModel", "", 0, ref iNodesFound, ref iNodesSaved);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                // Rows are committed only when the walk moved m_Pos to 0 or above.
                if (m_Pos >= 0)
                {
                    sRet = CommitRowsForAPEO();
                    if (sRet != "")
                    {
                        goto EndPoint;
                    }
                }

                sRet = AcknowledgeNumberOfProcessedNodes(m_Off2OnCallBackAgent, m_NumberOfNodesProcessed);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                CallBackAgent.SendMessageBack(xCallBackAgent, Resources.CountingNumberOfModelVariables);
               
                CallBackAgent.SendMessageBack(xCallBackAgent,
                    string.Format(Resources.ThereAreVariables, iNodesSaved.ToString()));
                CallBackAgent.SendMessageBack(xCallBackAgent, Resources.SavingNumberOfModelVariables);
                // The statement has no WHERE clause, so NumVar is set on every row of
                // XFileTimeStamp. A count of 250 gives "UPDATE XFileTimeStamp SET NumVar = 250".
                sSQL = "UPDATE XFileTimeStamp SET NumVar = " +
                       iNodesSaved.ToString();
                sRet = SQLDBUtils.ExecuteNonQuery(m_cnVarList, sSQL);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                CallBackAgent.SendMessageBack(xCallBackAgent, Resources.NumberOfVariablesSaved);
                List<string> lstMessagesFull = new List<string>();
                List<string> lstMessages;
                bool bAlternativeWayRequired = false;
                sRet = CxsUtils.CheckDanglingVariablesUsingCxsOnly(xCxsCase, lstMessagesFull, out lstMessages);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                sRet = xTheConfig.ChkDanglingVarRef(sClientFolderName, bAlternativeWayRequired, out string sErrDesc);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                // Closed before the success message; EndPoint closes it again on every path.
                SQLDBUtils.CloseDBConnection(ref m_cnVarList, true);
                SendOff2OnMessage((Resources.ModelVariableListGenerated));
            }
            catch (Exception Ex)
            {
                sRet = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            EndPoint:
            SQLDBUtils.CloseDBConnection(ref m_cnVarList, true);
            if (sRet != "")
            {
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return (sRet);
        }

        /// <summary>
        /// Adds one EO block node and recurses into its children. It reads the child ids of
        /// sParentCxsPath, trims the text, splits it with AOLConstants.CharArrayNewLineWOR and
        /// looks for entries named Blocks and Variables. A block with Blocks is added and
        /// ProcessBlocks walks its sub-blocks; a block with only Variables is added and
        /// ProcessVariables handles them. An iPID of 0 marks the top call, whose node is named Root
        /// instead of sBlockID.
        /// </summary>
        public static string ProcessABlock(UnitsGroup xUnitsGroup, string sBlockID, string sParentCxsPath,
            string sParentPath, int iPID, ref int NewID, ref int nVars)
        {
            string sRet = "";
            string sCxsChildIDs;
            try
            {
                sRet = CxsUtils.GetChildIDs(m_CxsCase, sParentCxsPath, out sCxsChildIDs);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                if (string.IsNullOrWhiteSpace(sCxsChildIDs))
                {
                    sRet = string.Format(Resources.BlockHasNoChildID, sParentCxsPath);
                    goto EndPoint;
                }

                sCxsChildIDs = sCxsChildIDs.Trim();
                string[] sArrChildIDs = sCxsChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
                bool bHasBlocks = false;
                bool bHasVariables = false;
                for (int Index = 0; Index < sArrChildIDs.Length; Index++)
                {
                    // Matching is exact and case-sensitive. When both entries are present, only
                    // the Blocks branch below runs.
                    if (sArrChildIDs[Index] == "Variables")
                    {
                        bHasVariables = true;
                    }
                    else if (sArrChildIDs[Index] == "Blocks")
                    {
                        bHasBlocks = true;
                    }
                }

                // A block with neither entry is an error, as is one whose child id text is empty
                // or whitespace.
                if (!bHasVariables && !bHasBlocks)
                {
                    sRet = string.Format(Resources.BlockContainsNeitherBlocksOrVariables, sParentCxsPath);
                    goto EndPoint;
                }

                string sParentPath2;
                if (bHasBlocks)
                {
                    if (iPID == 0)
                    {
                        // The root node's path is just "Root"; the empty sParentPath and sBlockID
                        // from the top call are not used.
                        string sBlockName2 = "Root";
                        sParentPath2 =  sBlockName2;
                        sRet = AddANodeEO(xUnitsGroup,
                            0,
                            2,
                            sBlockName2,
                            "",
                            "",
                            0,
                            0,
                            -1,
                            -1,
                            1E+30,
                            -1E+30,
                            3.6E+38,
                            ref NewID,
                            ref m_APEO_XID,
                            sParentPath2);
                        if (sRet != "")
                        {
                            goto EndPoint;
                        }
                    }
                    else
                    {
                        // Child paths append the delimiter and the block id, so block B2 under
                        // Root.B1 gets the path Root.B1.B2.
                        sParentPath2 = sParentPath + m_EODelimiter + sBlockID;
                        sRet = AddANodeEO(xUnitsGroup,
                            iPID,
                            2,
                            sBlockID,
                            "",
                            "",
                            0,
                            6,
                            -1,
                            -1,
                            1E+30,
                            -1E+30,
                            3.6E+38,
                            ref NewID,
                            ref m_APEO_XID,
                            sParentPath2);
                        if (sRet != "")
                        {
                            goto EndPoint;
                        }
                    }

                    // The sub-blocks are linked under the id that AddANodeEO left in NewID.
                    iPID = NewID;
                    sRet = ProcessBlocks(xUnitsGroup, CxsPath.CombinePathAndId(sParentCxsPath, "Blocks"),
                        sParentPath2, iPID,
                        ref NewID, ref nVars);
                    if (sRet != "")
                    {
                        goto EndPoint;
                    }
                }
                else
                {
                    // A block with only variables passes 2 where a block with sub-blocks passes 6.
                    // Its Variables child is then processed under the id left in NewID.
                    sParentPath2 = sParentPath + m_EODelimiter + sBlockID;
                    sRet = AddANodeEO(xUnitsGroup, iPID, 2, sBlockID,
                        "",
                        "",
                        0,
                        2,
                        -1,
                        -1,
                        1E+30,
                        -1E+30,
                        3.6E+38,
                        ref NewID,
                        ref m_APEO_XID,
                        sParentPath2);
                    if (sRet != "")
                    {
                        goto EndPoint;
                    }

                    iPID = NewID;
                    sRet = ProcessVariables(xUnitsGroup, CxsPath.CombinePathAndId(
                            sParentCxsPath, "Variables"),
                        sParentPath2, iPID, ref NewID, ref nVars);
                    if (sRet != "")
                    {
                        goto EndPoint;
                    }
                }
            }
            catch (Exception Ex)
            {
                sRet = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            EndPoint:
            if (sRet != "")
            {
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return (sRet);
        }

        /// <summary>
        /// Calls ProcessABlock for each child id under sParentCxsPath, building each child's Cxs
        /// path from the parent path and the id. All children share the same sParentPath and iPID,
        /// while NewID and nVars are passed by ref so the counts run on across siblings. The first
        /// child that fails stops the loop, and its error is returned with this method's Routine
        /// line added.
        /// </summary>
        public static string ProcessBlocks(UnitsGroup xUnitsGroup, string sParentCxsPath, string sParentPath,
            int iPID, ref int NewID, ref int nVars)
        {
            string sRet = "";
            try
            {
                sRet = CxsUtils.GetChildIDs(m_CxsCase, sParentCxsPath, out string sCxsChildIDs);
                if (sRet != "")
                {
                    goto EndPoint;
                }

                if (string.IsNullOrWhiteSpace(sCxsChildIDs))
                {
                    sRet = string.Format(Resources.BlockHasNoChildID, sParentCxsPath);
                    goto EndPoint;
                }

                sCxsChildIDs = sCxsChildIDs.Trim();
                string[] sArrChildIDs = sCxsChildIDs.Split(AOLConstants.CharArrayNewLineWOR);
                for (int Index = 0; Index < sArrChildIDs.Length; Index++)
                {
                    string sChildCxsPath = CxsPath.CombinePathAndId(sParentCxsPath, sArrChildIDs[Index]);
                    sRet = ProcessABlock(xUnitsGroup, sArrChildIDs[Index], sChildCxsPath, sParentPath, iPID, ref NewID,
                        ref nVars);
                    if (sRet != "")
                    {
                        goto EndPoint;
                    }
                }
            }
            catch (Exception Ex)
            {
                sRet = Ex.Message + "\r\n" + Ex.StackTrace;
            }

            EndPoint:
            if (sRet != "")
            {
                sRet = sRet + "\r\nRoutine=" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                       System.Reflection.MethodBase.GetCurrentMethod().ToString();
            }

            return (sRet);
        }
    }
}
