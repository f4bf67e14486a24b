/*
 * Holds one MODELS record as a set of AOLFieldValue column wrappers, plus plain fields for runtime
 * state, and lets callers read or write any of them by name through reflection. GetProp and
 * SetProp resolve a name in three steps: AOLSystemHelper.GetFieldName, then the special cases in
 * GetPropNameForSetAndGet, then Type.GetField. Most methods report failure as a returned error
 * string with the routine name appended; the PathToAIBlockList getter throws instead.
 * DoesModelRunInRTOMode combines an explicit flag with the model type and APRunType to decide the
 * run mode.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Linq;
using System.Data.SqlClient;

namespace WelraRel
{
    /// <summary>
    /// class to hold model data; corresponds to one record in VDB MODELS table
    /// </summary>
    public class Model : IDisposable, IProjectDataRecord
    {
        #region Definitions
        /// <summary>
        /// Every AOLFieldValue below is built with this table name and its upper-case column name,
        /// and GetProp and SetProp pass the same table name to AOLSystemHelper.GetFieldName.
        /// </summary>
        static private string m_TableNameU = "MODELS";
        #endregion

        #region Variables
        #region AOLFieldValues
        /// <summary>
        /// Reflection in GetProp and SetProp finds these public fields by exact field name, so
        /// renaming one breaks name-based access unless the name GetFieldName returns still
        /// matches.
        /// </summary>
        public AOLFieldValue ModelName = new AOLFieldValue(m_TableNameU, "MODELNAME");
        public AOLFieldValue Description = new AOLFieldValue(m_TableNameU, "DESCRIPTION");
        public AOLFieldValue ObjectToRun = new AOLFieldValue(m_TableNameU, "OBJECTTORUN");
        public AOLFieldValue LoadOnce = new AOLFieldValue(m_TableNameU, "LOADONCE");
        public AOLFieldValue TerminateModelOnErrorEvenIfLoadOnceIsOn = new AOLFieldValue(m_TableNameU, "TERMINATEMODELONERROREVENIFLOADONCEISON");
        public AOLFieldValue RunModelInRTOMode = new AOLFieldValue(m_TableNameU, "RUNMODELINRTOMODE");
        public AOLFieldValue APRunType = new AOLFieldValue(m_TableNameU, "APRUNTYPE");
        /// <summary>
        /// GetPropNameForSetAndGet appends _Renamed when the requested property is ACMRUNTYPE, so
        /// this field name and that mapping must change together.
        /// </summary>
        public AOLFieldValue ACMRunType_Renamed = new AOLFieldValue(m_TableNameU, "ACMRUNTYPE");
        public AOLFieldValue AcmWeightType = new AOLFieldValue(m_TableNameU, "ACMWEIGHTTYPE");
        public AOLFieldValue Ncases = new AOLFieldValue(m_TableNameU, "NCASES");
        public AOLFieldValue Case1SolMode = new AOLFieldValue(m_TableNameU, "CASE1SOLMODE");
        public AOLFieldValue Case2SolMode = new AOLFieldValue(m_TableNameU, "CASE2SOLMODE");
        public AOLFieldValue HEOCase1SolMode = new AOLFieldValue(m_TableNameU, "HEOCASE1SOLMODE");
        public AOLFieldValue HEOCase2SolMode = new AOLFieldValue(m_TableNameU, "HEOCASE2SOLMODE");
        public AOLFieldValue FullCaseFlag = new AOLFieldValue(m_TableNameU, "FULLCASEFLAG");
        public AOLFieldValue Case1TimeOut = new AOLFieldValue(m_TableNameU, "CASE1TIMEOUT");
        public AOLFieldValue Case2TimeOut = new AOLFieldValue(m_TableNameU, "CASE2TIMEOUT");
        public AOLFieldValue InitTimeOut = new AOLFieldValue(m_TableNameU, "INITTIMEOUT");
        public AOLFieldValue Case1MaxExecTime = new AOLFieldValue(m_TableNameU, "CASE1MAXEXECTIME");
        public AOLFieldValue CaseFlag1 = new AOLFieldValue(m_TableNameU, "CASEFLAG1");
        public AOLFieldValue CaseFlag2 = new AOLFieldValue(m_TableNameU, "CASEFLAG2");
        public AOLFieldValue CaseFlag3 = new AOLFieldValue(m_TableNameU, "CASEFLAG3");
        public AOLFieldValue ModelPath = new AOLFieldValue(m_TableNameU, "MODELPATH");
        public AOLFieldValue OnLinePath = new AOLFieldValue(m_TableNameU, "ONLINEPATH");
        public AOLFieldValue HistoryRoot = new AOLFieldValue(m_TableNameU, "HISTORYROOT");
        public AOLFieldValue DataValidationRequired = new AOLFieldValue(m_TableNameU, "DATAVALIDATIONREQUIRED");
        public AOLFieldValue SSDRequired = new AOLFieldValue(m_TableNameU, "SSDREQUIRED");
        public AOLFieldValue UseFixTime = new AOLFieldValue(m_TableNameU, "USEFIXTIME");
        public AOLFieldValue UseFixInterval = new AOLFieldValue(m_TableNameU, "USEFIXINTERVAL");
        public AOLFieldValue StartAt = new AOLFieldValue(m_TableNameU, "STARTAT");
        public AOLFieldValue ExecutionInterval = new AOLFieldValue(m_TableNameU, "EXECUTIONINTERVAL");
        public AOLFieldValue RetryAfter = new AOLFieldValue(m_TableNameU, "RETRYAFTER");
        public AOLFieldValue NFixTime = new AOLFieldValue(m_TableNameU, "NFIXTIME");
        public AOLFieldValue FixTime1 = new AOLFieldValue(m_TableNameU, "FIXTIME1");
        public AOLFieldValue FixTime2 = new AOLFieldValue(m_TableNameU, "FIXTIME2");
        public AOLFieldValue FixTime3 = new AOLFieldValue(m_TableNameU, "FIXTIME3");
        public AOLFieldValue FixTime4 = new AOLFieldValue(m_TableNameU, "FIXTIME4");
        public AOLFieldValue FixTime5 = new AOLFieldValue(m_TableNameU, "FIXTIME5");
        public AOLFieldValue FixTime6 = new AOLFieldValue(m_TableNameU, "FIXTIME6");
        public AOLFieldValue FixTime7 = new AOLFieldValue(m_TableNameU, "FIXTIME7");
        public AOLFieldValue FixTime8 = new AOLFieldValue(m_TableNameU, "FIXTIME8");
        public AOLFieldValue WatchDog = new AOLFieldValue(m_TableNameU, "WATCHDOG");
        public AOLFieldValue IncludeCalulator = new AOLFieldValue(m_TableNameU, "INCLUDECALULATOR");
        public AOLFieldValue IncludeTopLevelEOVars = new AOLFieldValue(m_TableNameU, "INCLUDETOPLEVELEOVARS");
        public AOLFieldValue IsDynamicCase = new AOLFieldValue(m_TableNameU, "ISDYNAMICCASE");
        public AOLFieldValue LookAheadInterval = new AOLFieldValue(m_TableNameU, "LOOKAHEADINTERVAL");
        public AOLFieldValue WaitAfterOpen = new AOLFieldValue(m_TableNameU, "WAITAFTEROPEN");
        public AOLFieldValue NumberOfNodesPerBatch = new AOLFieldValue(m_TableNameU, "NUMBEROFNODESPERBATCH");
        public AOLFieldValue WaitPostSimulation = new AOLFieldValue(m_TableNameU, "WAITPOSTSIMULATION");
        public AOLFieldValue WaitBeforeClose = new AOLFieldValue(m_TableNameU, "WAITBEFORECLOSE");
        public AOLFieldValue PreRunCondition = new AOLFieldValue(m_TableNameU, "PRERUNCONDITION");
        public AOLFieldValue NumConsecutiveSuccRuns = new AOLFieldValue(m_TableNameU, "NUMCONSECUTIVESUCCRUNS");
        public AOLFieldValue DateOfLastSuccessfulRun = new AOLFieldValue(m_TableNameU, "DATEOFLASTSUCCESSFULRUN");
        public AOLFieldValue TimeOfLastSuccessfulRun = new AOLFieldValue(m_TableNameU, "TIMEOFLASTSUCCESSFULRUN");
        public AOLFieldValue TagToResetAfterSuccRun = new AOLFieldValue(m_TableNameU, "TAGTORESETAFTERSUCCRUN");
        public AOLFieldValue ModelRunStatus = new AOLFieldValue(m_TableNameU, "MODELRUNSTATUS");
        public AOLFieldValue TimeRequiredToConfirmCompletion = new AOLFieldValue(m_TableNameU, "TIMEREQUIREDTOCONFIRMCOMPLETION");
        public AOLFieldValue PostRunWait = new AOLFieldValue(m_TableNameU, "POSTRUNWAIT");
        public AOLFieldValue PostRunWaitUnits = new AOLFieldValue(m_TableNameU, "POSTRUNWAITUNITS");
        public AOLFieldValue RunOrder = new AOLFieldValue(m_TableNameU, "RUNORDER");
        public AOLFieldValue SaveModelAfterSuccRun = new AOLFieldValue(m_TableNameU, "SAVEMODELAFTERSUCCRUN");
        public AOLFieldValue ScrVarList = new AOLFieldValue(m_TableNameU, "SCRVARLIST");
        public AOLFieldValue ScrInit = new AOLFieldValue(m_TableNameU, "SCRINIT");
        public AOLFieldValue ScrResetBaseSpec = new AOLFieldValue(m_TableNameU, "SCRRESETBASESPEC");
        public AOLFieldValue ScrEndCycle = new AOLFieldValue(m_TableNameU, "SCRENDCYCLE");
        public AOLFieldValue Case1Command = new AOLFieldValue(m_TableNameU, "CASE1COMMAND");
        public AOLFieldValue Case2Command = new AOLFieldValue(m_TableNameU, "CASE2COMMAND");
        public AOLFieldValue FullCaseCommand = new AOLFieldValue(m_TableNameU, "FULLCASECOMMAND");
        public AOLFieldValue EndCycleCommand = new AOLFieldValue(m_TableNameU, "ENDCYCLECOMMAND");
        public AOLFieldValue UpdateOnlineCmd = new AOLFieldValue(m_TableNameU, "UPDATEONLINECMD");
        public AOLFieldValue UpdateOnlineFiles = new AOLFieldValue(m_TableNameU, "UPDATEONLINEFILES");
        public AOLFieldValue JournalLevel = new AOLFieldValue(m_TableNameU, "JOURNALLEVEL");
        public AOLFieldValue JouInit = new AOLFieldValue(m_TableNameU, "JOUINIT");
        public AOLFieldValue DisableReplayJou = new AOLFieldValue(m_TableNameU, "DISABLEREPLAYJOU");
        public AOLFieldValue XFileBaseRefWrf = new AOLFieldValue(m_TableNameU, "XFILEBASEREFWRF");
        public AOLFieldValue ReadSuppInput = new AOLFieldValue(m_TableNameU, "READSUPPINPUT");
        public AOLFieldValue RampTimeOut = new AOLFieldValue(m_TableNameU, "RAMPTIMEOUT");
        public AOLFieldValue SolutionLineout = new AOLFieldValue(m_TableNameU, "SOLUTIONLINEOUT");
        public AOLFieldValue RampOffset = new AOLFieldValue(m_TableNameU, "RAMPOFFSET");
        public AOLFieldValue RampDelay = new AOLFieldValue(m_TableNameU, "RAMPDELAY");
        public AOLFieldValue NonRampWait = new AOLFieldValue(m_TableNameU, "NONRAMPWAIT");
        public AOLFieldValue RmpOutReset = new AOLFieldValue(m_TableNameU, "RMPOUTRESET");
        public AOLFieldValue ImplBoundsHonored = new AOLFieldValue(m_TableNameU, "IMPLBOUNDSHONORED");
        public AOLFieldValue ExtTargetType = new AOLFieldValue(m_TableNameU, "EXTTARGETTYPE");
        public AOLFieldValue DefLoopStart = new AOLFieldValue(m_TableNameU, "DEFLOOPSTART");
        public AOLFieldValue ImplSPFromStart = new AOLFieldValue(m_TableNameU, "IMPLSPFROMSTART");
        public AOLFieldValue ResRampPVCals = new AOLFieldValue(m_TableNameU, "RESRAMPPVCALS");
        public AOLFieldValue ZeroStepBound = new AOLFieldValue(m_TableNameU, "ZEROSTEPBOUND");
        public AOLFieldValue MsgFlagParamName = new AOLFieldValue(m_TableNameU, "MSGFLAGPARAMNAME");
        public AOLFieldValue MsgTextParamName = new AOLFieldValue(m_TableNameU, "MSGTEXTPARAMNAME");
        public AOLFieldValue FailWaitTime = new AOLFieldValue(m_TableNameU, "FAILWAITTIME");
        public AOLFieldValue StartCycDataSource = new AOLFieldValue(m_TableNameU, "STARTCYCDATASOURCE");
        public AOLFieldValue FailIfInactiveSpecGroups = new AOLFieldValue(m_TableNameU, "FAILIFINACTIVESPECGROUPS");
        public AOLFieldValue WaitOtherPlant = new AOLFieldValue(m_TableNameU, "WAITOTHERPLANT");
        public AOLFieldValue NonRampVarBoundsGVC = new AOLFieldValue(m_TableNameU, "NONRAMPVARBOUNDSGVC");
        public AOLFieldValue OnlOutReset = new AOLFieldValue(m_TableNameU, "ONLOUTRESET");
        public AOLFieldValue Miscellaneous = new AOLFieldValue(m_TableNameU, "MISCELLANEOUS");
        #endregion

        #region Others for AOP Model only
        /// <summary>
        /// The fields from here on are not AOLFieldValue wrappers. SetProp writes them with
        /// FieldInfo.SetValue, so the value passed must already have the field's type, for example
        /// an Int32 for MIDB, or the call returns an error string.
        /// </summary>
        public string ObjectList;
        public string PathToAIBlockCfgXML;
        public bool IncludeComponentWiseInfo;
        public bool IncludePerformanceTables;
        public bool InOnlineMode;
        /// <summary>
        /// The property name MID is routed to this field by GetPropNameForSetAndGet.
        /// </summary>
        public Int32 MIDB;
        public bool Updated;
        public DateTime VarDBTime;
        /// <summary>
        /// nBlock and nVar are -1 from construction until SetVDBInfo stores counts; InitVDBInfo
        /// leaves VarDBTime as it is.
        /// </summary>
        public Int32 nBlock;
        public Int32 nVar;
        public DateTime LastRunCompleted;

        private bool m_Disposed;

        /// <summary>
        /// Cache behind PathToAIBlockList; null means the list has not been built yet.
        /// </summary>
        private List<string> m_lstPathToAIBlock;
        public List<string> PathToAIBlockList
        {
            get
            {
                string sErr = "";
                try
                {
                    // The list is built only on the first read. Later changes to
                    // PathToAIBlockCfgXML do not show up, because the cache is no longer null.
                    if (m_lstPathToAIBlock == null)
                    {
                        m_lstPathToAIBlock = new List<string>();
                        // A null or empty configuration string leaves an empty list rather than a
                        // list holding one empty entry.
                        if (!String.IsNullOrEmpty(PathToAIBlockCfgXML))
                        {
                            // String.Split keeps empty entries, so adjacent separators or a
                            // trailing separator produce empty strings in the list.
                            m_lstPathToAIBlock = PathToAIBlockCfgXML.Split(AOLConstants.CharArrayVerticalBar).ToList();
                        }
                    }
                }
                catch (Exception e)
                {
                    sErr = e.Message + "\r\n" + e.StackTrace;
                }
                // Unlike the methods that return an error string, this getter raises a new
                // exception whose message holds the original message, the stack trace and the
                // routine name.
                if (sErr != "")
                {
                    sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                    throw new Exception(sErr);
                }
                return m_lstPathToAIBlock;
            }
        }
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// A new model starts marked as updated and with block and variable counts of -1. The path
        /// cache is left unbuilt, so the first PathToAIBlockList read parses PathToAIBlockCfgXML.
        /// </summary>
        public Model()
        {
            Updated = true;
            InitVDBInfo();
            m_lstPathToAIBlock = null;
        }
        #endregion

        #region IDisposable Support
        /// <summary>
        /// implement IDisposable
        /// </summary>
        public void Dispose()
        {
            string sErr = "";
            try
            {
                //Release object
                Dispose(true);

                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
        }

        /// <summary>
        /// implement IDisposable
        /// </summary>
        protected virtual void Dispose(bool bIsdisposing)
        {
            // A second call returns at once; the only state this method changes is the flag.
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
        }

        /// <summary>
        /// implement IDisposable
        /// </summary>
        ~Model()
        {
            Dispose(false);
        }
        #endregion

        #region IProjectDataRecord
        /// <summary>
        /// Writes a field by property name and returns an empty string on success or error text on
        /// failure. AOLSystemHelper.GetFieldName maps the name for the MODELS table, and
        /// GetPropNameForSetAndGet applies the ACMRUNTYPE and MID cases. Type.GetField then finds
        /// the public field.
        /// </summary>
        public string SetProp(string sPropertyName, object xObj)
        {
            string sErr = "";
            string sFieldName;
            FieldInfo xField = null;
            try
            {
                sErr = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sErr.Length > 0)
                {
                    goto gExit;
                }

                string sPropName;
                sErr = GetPropNameForSetAndGet(sPropertyName, sFieldName, out sPropName);
                if (sErr != "")
                {
                    goto gExit;
                }

                // Type.GetField without binding flags matches only public fields and is
                // case-sensitive, so the resolved name must match the C# field name exactly;
                // private members such as m_Disposed are never reached.
                xField = GetType().GetField(sPropName);
                if (xField == null)
                {
                    // not likely since previous routine should have thrown exception
                    sErr = String.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto gExit;
                }

                // AOLFieldValue fields are updated in place through TheValue, so the same wrapper
                // object, with its table and column names, stays attached to the model.
                AOLFieldValue xAOLField = xField.GetValue(this) as AOLFieldValue;
                if (xAOLField != null)
                {
                    xAOLField.TheValue = xObj;
                }
                else
                {
                    // Plain fields such as MIDB or the bool flags receive the value directly. A
                    // value of the wrong type makes SetValue throw, and the catch turns that into
                    // the returned error text.
                    xField.SetValue(this, xObj);
                }
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }
        // Reached both by goto after a failed step and by falling through after success; the
        // routine suffix is added only when there is an error.
        gExit:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        #endregion

        #region VDB info
        /// <summary>
        /// Resets only the block and variable counts to -1; VarDBTime keeps its value.
        /// </summary>
        public void InitVDBInfo()
        {
            nBlock = -1;
            nVar = -1;
        }

        public void GetVDBInfo(out DateTime dVarDBTime, out Int32 numBlock, out Int32 numVar)
        {
            dVarDBTime = VarDBTime;
            numBlock = nBlock;
            numVar = nVar;
        }

        public void SetVDBInfo(DateTime dVarDBTime, Int32 numBlock, Int32 numVar)
        {
            VarDBTime = dVarDBTime;
            nBlock = numBlock;
            nVar = numVar;
        }
        #endregion
        #region Misc.

        /// <summary>
        /// Reads a field by name, resolving it the same way as SetProp. For AOLFieldValue fields,
        /// xObj receives the wrapper object itself rather than its TheValue, so callers must unwrap
        /// it. For plain fields it receives the boxed value, and on any error xObj stays null.
        /// </summary>
        public string GetProp(string sPropertyName, out object xObj)
        {
            string sErr = "";
            string sFieldName;
            FieldInfo xField = null;

            xObj = null;
            try
            {
                sErr = AOLSystemHelper.GetFieldName(m_TableNameU, sPropertyName, out sFieldName);
                if (sErr.Length > 0)
                {
                    goto gExit;
                }

                string sPropName;
                sErr = GetPropNameForSetAndGet(sPropertyName, sFieldName, out sPropName);
                if (sErr != "")
                {
                    goto gExit;
                }

                xField = GetType().GetField(sPropName);
                if (xField == null)
                {
                    // not likely since previous routine should have thrown exception
                    sErr = String.Format(AOLLocalization.Properties.Resources.PropertyNameIsNotRecognizedForClass, sPropertyName, GetType().Name);
                    goto gExit;
                }
                xObj = xField.GetValue(this);
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }
        gExit:
            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Turns the field name from AOLSystemHelper.GetFieldName into the C# field name used by
        /// reflection. The checks compare the incoming property name, ignoring case. ACMRUNTYPE
        /// gets _Renamed appended to the field name, and MID maps to MIDB whatever the field name
        /// is. Every other name passes through unchanged.
        /// </summary>
        static private string GetPropNameForSetAndGet(string sPropertyNameIn, string sFieldName, out string sPropertyName)
        {
            string sErr = "";
            sPropertyName = "";
            try
            {
                if (sPropertyNameIn.Equals("ACMRUNTYPE", StringComparison.InvariantCultureIgnoreCase))
                {
                    sPropertyName = sFieldName + "_Renamed";
                }
                else if (sPropertyNameIn.Equals("MID", StringComparison.InvariantCultureIgnoreCase))
                {
                    sPropertyName = "MIDB";
                }
                else
                {
                    sPropertyName = sFieldName;
                }
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }

            if (sErr.Length > 0)
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }

        /// <summary>
        /// Reports through bRunInRTOMode whether the model runs in RTO mode, and returns an error
        /// string as the other methods do.
        /// </summary>
        public string DoesModelRunInRTOMode(out bool bRunInRTOMode)
        {
            string sErr = "";
            bRunInRTOMode = false;
            try
            {
                // An explicit RunModelInRTOMode flag decides on its own and skips the model-type
                // check.
                if (RunModelInRTOMode.GetBoolValue())
                {
                    bRunInRTOMode = true;
                    goto gExit;
                }
                // Otherwise the type derived from ModelName decides: only BKP, APW and APWZ models
                // can qualify, and only when APRunType is 2. For example, an APW model gives true
                // with APRunType 2 and false with APRunType 1. Any other model type gives false
                // whatever APRunType holds.
                ModelTypeEnum eModelType = (ModelTypeEnum)TypeUtils.GetModelType(ModelName.GetStringValue());
                if (eModelType == ModelTypeEnum.BKP || eModelType == ModelTypeEnum.APW || eModelType == ModelTypeEnum.APWZ)
                {
                    if (APRunType.GetShortValue() == 2)
                    {
                        bRunInRTOMode = true;
                    }
                }
            }
            catch (Exception e)
            {
                sErr = e.Message + "\r\n" + e.StackTrace;
            }
        gExit:
            if (sErr != "")
            {
                sErr += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sErr;
        }
        #endregion
    }
}
