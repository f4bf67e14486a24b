/*
 * Collects the file, database, log and executable names the application uses, plus helpers that
 * derive related names and paths from them. Names that never change are compile-time constants.
 * Names that carry VersionHelper's edition or executable suffix are static fields filled once by
 * the static constructor, so each of the nine SQL database groups gets a logical name, a .mdf data
 * file and a _log.ldf log file built from the same data-file stem. Most helpers return an error
 * string, empty on success, and pass their result through out or ref parameters; GetConfigMDBName
 * and GenericFileNameToHEOFileName return the name and throw instead. Two pieces of shared state
 * fill lazily on first use: the executable-name map and the model file prefix list.
 * GetAMHistFielNames expands that list into per-model names, and ModelSaveFlags matches those
 * names against save filters.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Text.RegularExpressions;
using AOLLocalization;

namespace WelraRel
{
    /// <summary>
    /// Holds the file, database and executable names used by the application.
    /// </summary>
    public class FileNames
    {
        //Normal File
        public const string DotPID = ".PID";
        /// <summary>
        /// Fixed file names with no edition suffix. Because they are const, they are compiled into
        /// each caller, and reading them never runs the static constructor.
        /// </summary>
        public const string cimio_logical_devices_def = "cimio_logical_devices.def";
        public const string hist_dat = "hist.dat";
        public const string hist = "hist";
        public const string TagNameTIDXs_txt = "TagNameTIDXs.txt";
        public const string DatasetAlls_txt = "DatasetAlls.txt";
        public const string DatasetPerHours_txt = "DatasetPerHours.txt";
        public const string DatasetPerDays_txt = "DatasetPerDays.txt";
        public const string NormalizedAlls_txt = "NormalizedAlls.txt";
        public const string NormalizedPerHours_txt = "NormalizedPerHours.txt";
        public const string NormalizedPerDays_txt = "NormalizedPerDays.txt";
        public const string DistanceAlls_txt = "DistanceAlls.txt";
        public const string DistancePerHours_txt = "DistancePerHours.txt";
        public const string DistancePerDays_txt = "DistancePerDays.txt";
        public const string StopInvisibleInteractiveService_txt = "StopInvisibleInteractiveService.txt";
        public const string InteractiveServiceCMDInitializationInProgress_txt = "InteractiveServiceCMDInitializationInProgress.txt";
        public const string Outputs_From_CalibrationRun_HeatBalance_atmvo = "Outputs_From_CalibrationRun_HeatBalance.atmvo";
        public const string Outputs_From_CalibrationRun_MassBalance_txt = "Outputs_From_CalibrationRun_MassBalance.txt";
        public const string Off2OnMessage_txt = "Off2OnMessage.txt";
        public const string ScriptFileTemplate_ebs = "__ScriptFileTemplate.ebs";
        public const string Pause_txt = "Pause.txt";
        public const string SecondsToWaitForImportingTagValueToTable_txt = "SecondsToWaitForImportingTagValueToTable.txt";
        public const string MaxTagNameLength_txt = "MaxTagNameLength.txt";
        public const string MaximumSimulatorMemoryGrowth_txt = "MaximumSimulatorMemoryGrowth.txt";
        /// <summary>
        /// These extensions include the leading dot, so they can be appended straight to a stem.
        /// MSAccessDBExt, SQLDataFileExt and SQLLogFileExt below have no dot and must be joined
        /// with one.
        /// </summary>
        public const string XFileExtension = ".x";
        public const string AMSnapshotFileExtension = ".asnp";

        //Batch file
        public const string ReadTextFile_bat = "ReadTextFile.bat";
        /// <summary>
        /// Bare file names with their extensions; no folder is attached anywhere in this class, so
        /// callers combine them with a path.
        /// </summary>
        public const string CustomConfig_txt = "CustomConfig.txt";
        public const string SelectInstance_bat = "SelectInstance.bat";
        public const string AOLProjectFolder_ico = "AOLProjectFolder.ico";
        public const string AOLExportFolder_ico = "AOLExportFolder.ico";

        //Plane Data related
        public const string FirstLastTimeStamps_txt = "FirstLastTimeStamps.txt";
        public const string TimeStampsOnplot = "TimeStampsOnplot.txt";
        public const string RawDataFromExcel_and_NoSSD_txt = "RawDataFromExcel_and_NoSSD.txt";

        //DC 
        public const string InputForDCRun_txt = "InputForDCRun.txt";
        public const string DCRunSummry_txt = "DCRunSummry.txt";
        public const string ConditionedDatasetList_txt = "ConditionedDataSetList.txt";

        // Model Run
        public const string InputForModelRun_txt = "InputForModelRun.txt";
        public const string TagVals_txt = "TagVals.txt";

        //Ole-DB
        public const string PDDotNet_Dll = "AtPDDotNet.dll";
        public const string ProcessData_Dll = "AtProcessData.dll";
        public const string ProcessDataAdministrator_EXE = "ProcessDataAdministrator.exe";
        public const string PDTemplate_TimeRows = "PlantDataExcelTemplate_TimestampsAsRows.xlsm";
        public const string PDTemplate_TagRows = "PlantDataExcelTemplate_TagsAsRows.xlsm";

        //Access related
        public const string MSAccessDBExt = "mdb";
        public const string MSAccessLockExt = "ldb";

        //Others
        public const string OnlineModelPIDs = "OnlineModelPIDs.txt";

        //SQL DB: file name prefix
        public const string DefaultProjectNamePrefix = "AOLProject";
        /// <summary>
        /// Prefixes for default object names. All end with a hyphen except
        /// DefaultProjectNamePrefix. GetDefaultDCRunName below uses its own "DCRun-" literal rather
        /// than DefaultDCRunNamePrefix.
        /// </summary>
        public const string DefaultRunSequenceNamePrefix = "SQ-";
        public const string DefaultDCRunNamePrefix = "DCR-";
        public const string DefaultModelRunInputNamePrefix = "ModelRunInput-";
        public const string DefaultVSnapshotNamePrefix = "VSnapshot-";
        public const string DefaultResultsPlotNamePrefix = "RP-";
        public const string DefaultTrainingObjectNamePrefix = "TO-";
        public const string DefaultBadDataSliceNamePrefix = "SL-";
        public const string DefaultPatternNamePrefix = "PT-";
        public const string DefaultPatternTagNamePrefix = "PTG-";
        public const string DefaultPatternMatchNamePrefix = "PMH-";

        //File Name Length
       public const short MaximumLength = 250;

        //***************************************************************************************************************
        //
        //***************************************************************************************************************
        public const string PlantDataDebugLogFile = "__PlantDataDebug.log";

        /// <summary>
        /// Fixed names without an edition suffix, unlike the database names further down.
        /// </summary>
        public const string OldTagVarTxt = "OldTagVals.txt";
        public const string OldTIDTagNameTxt = "OldTIDTagName.txt";
        public const string OldDCRunIDNameTxt = "OldDCRunIDName.txt";
        public const string OldRunSeqenceIDNameTXT = "OldRunSeqenceIDName.txt";
        public const string OldSnapshotIDNamneTXT = "OldSnapshotIDNamne.txt";
        public const string OldResultsetIDNameTXT = "OldResultsetIDName.txt";

        /// <summary>
        /// SQL data and log extensions without the dot; the static constructor and
        /// GetSQLLogFilePathNameFromDataFilePathName join them with "." or "_log.".
        /// </summary>
        public const string SQLDataFileExt = "mdf";
        public const string SQLLogFileExt = "ldf";



        //**********************************************************************************
        public static string AOLSysDBName;
        /// <summary>
        /// Each database group holds a database name, logical names for its data and log files, and
        /// physical file names, all set once by the static constructor. Being public and not
        /// readonly, any code can overwrite them, and every later reader then sees the new value.
        /// </summary>
        public static string AOLSysDataFileLogicName;
        public static string AOLSysDataFileName; 
        public static string AOLSysLogFileLogicName;
        public static string AOLSysLogFileName;

        public static string AOLSettingsDBName;
        public static string AOLSettingsDataFileLogicName;
        public static string AOLSettingsDataFileName;
        public static string AOLSettingsLogFileLogicName;
        public static string AOLSettingsLogFileName;

        /// <summary>
        /// Fixed .mdb/.ldb pairs with no edition suffix, in contrast to the versioned SQL names
        /// above.
        /// </summary>
        public const string AOLSys_mdb = "AOLSys.mdb";
        public const string AOLSys_ldb = "AOLSys.ldb";

        
        /// <summary>
        /// Const stem that the static constructor copies into Config; GetConfigMDBName appends the
        /// edition suffix and ".mdb" to it.
        /// </summary>
        public const string Config_mdbWOExt = "Config"; //25.0.0
        /// <summary>
        /// Config, ConfigData and ConfigLog are the stems the static constructor combines with the
        /// current or previous edition suffix to build the Config names below.
        /// </summary>
        public static string Config;
        public static string ConfigData;
        public static string ConfigLog;
        public const string Config_mdb = "Config.mdb";
        public static string ConfigDBName;
        public static string ConfigDataFileLogicName;
        public static string ConfigDataFileName;
        /// <summary>
        /// Same as ConfigDataFileName with "_B" inserted before the extension.
        /// </summary>
        public static string ConfigDataFileName_B;
        /// <summary>
        /// The PreviousVersion fields use VersionHelper.ExternalVersionPrettyEditionPrevious
        /// instead of the current edition suffix.
        /// </summary>
        public static string ConfigDBNamePreviousVersion;
        public static string ConfigDataFileLogicNamePreviousVersion;
        public static string ConfigDataFileNamePreviousVersion;
        public static string ConfigDataFileNamePreviousVersion_B;
        public static string ConfigLogFileLogicName;
        public static string ConfigLogFileName;
        public static string ConfigLogFileLogicNamePreviousVersion;
        public static string ConfigLogFileNamePreviousVersion;

        public const string RunInfo_mdbWOExt = "RunInfo"; //25.0.0
        public static string RunInfo;
        public static string RunInfoData;
        public static string RunInfoLog;
        public const string RunInfo_mdb = "RunInfo.mdb";
        public static string RunInfoDBName;
        public static string RunInfoDataFileLogicName;
        public static string RunInfoDataFileName;
        public static string RunInfoDataFileName_B;
        public static string RunInfoDataFileLogicNamePreviousVersion;
        public static string RunInfoDataFileNamePreviousVersion;
        public static string RunInfoLogFileLogicName;
        public static string RunInfoLogFileName;

        public static string VarListDBName;
        public static string VarListDataFileLogicName;
        public static string VarListDataFileName;
        public static string VarListLogFileLogicName;
        public static string VarListLogFileName;

        public static string DistanceDBName;
        public static string DistanceDataFileLogicName;
        public static string DistanceDataFileName;
        public static string DistanceLogFileLogicName;
        public static string DistanceLogFileName;

        public static string SSDRTConfigDBName;
        public static string SSDRTConfigDataFileLogicName;
        public static string SSDRTConfigDataFileName;
        public static string SSDRTConfigLogFileLogicName;
        public static string SSDRTConfigLogFileName;

        public static string EngRTConfigDBName;
        public static string EngRTConfigDataFileLogicName;
        public static string EngRTConfigDataFileName;
        /// <summary>
        /// The _Next variants insert "_Next" (data) or "_log_Next" (log) before the extension of
        /// the EngRTConfig file names.
        /// </summary>
        public static string EngRTConfigDataFileName_Next;
        public static string EngRTConfigLogFileLogicName;
        public static string EngRTConfigLogFileName;
        public static string EngRTConfigLogFileName_Next;

        /// <summary>
        /// Plain names with no suffix, assigned in the static constructor although declared as
        /// fields rather than constants.
        /// </summary>
        public static string SSD_NextFile_Locker_txt;
        public static string Engine_NextFile_Locker_txt;

        public static string TempConfigDBName;
        public static string TempConfigDataFileLogicName;
        public static string TempConfigDataFileName;
        public static string TempConfigLogFileLogicName;
        public static string TempConfigLogFileName;


        //Config.mdb, RunInfo.mdb are now deployed as templates named ConfigTemplate.mdb, ConfigTemplate2.mdb, RunInforTemplate.mdb
        //at the installation
        public const string ConfigTemplate_mdb = "ConfigTemplate.mdb";
        public const string ConfigTemplate_ldb = "ConfigTemplate.ldb";
        public const string ConfigTemplate2_mdb = "ConfigTemplate2.mdb";
        public const string ConfigTemplate2_ldb = "ConfigTemplate2.ldb";
        public const string RunInfoTemplate_mdb = "RunInfoTemplate.mdb";
        public const string RunInfoTemplate_ldb = "RunInfoTemplate.ldb";
        public const string VarListTemplate_mdb = "VarListTemplate.mdb";
        public const string VarListTemplate_ldb = "VarListTemplate.ldb";


        //************************************************************************************** version history
        //version10
        public const string ConfigV10_mdbWOExt = "ConfigV10";
        /// <summary>
        /// Each WOExt form equals its .mdb form minus ".mdb".
        /// </summary>
        public const string ConfigV10_mdb = "ConfigV10.mdb";
        public const string RunInfoV10_mdbWOExt = "RunInfoV10";
        public const string RunInfoV10_mdb = "RunInfoV10.mdb";


        //**************************************************************
        public const string units_dat = "units.dat";
        public const string UnitsTypes_txt = "UnitsTypes.txt";
        public const string UnitConstants_txt = "UnitConstants.txt";

        //**************************************************************
        public const string EventLog_Log = "EventLog.log";
        public const string SSDLstIO_Log = "SSDLstIO.log";
        public const string ServiceDebug_Log = "ServiceDebug.log";
        public const string EngLstIO_Log = "EngLstIO.log";
        public const string EngineLog_Log = "EngineLog.log";
        public const string optgvc_Log = "optgvc.log";
        public const string prmgvc_Log = "prmgvc.log";
        public const string SsdLog_Log = "SsdLog.log";

        /// <summary>
        /// Each holds the platform directory separator followed by a log name, for example
        /// \EngLstIO.log on Windows, so it can be appended to a folder path that has no trailing
        /// separator.
        /// </summary>
        public static string Separator_EngLstIO_Log;
        public static string Separator_SSDLstIO_Log;
        public static string Separator_EngineLog_Log;
        public static string Separator_SsdLog_Log;

        //**************************************************************
        public const string SolutionSSDetails = "SolutionSSDetails.txt";
        public const string RampSSDetails = "RampSSDetails.txt";
        public const string SsdStatus_txt = "SsdStatus.txt";
        public const string move_rpt = "move.rpt";
        public const string fullmove_rpt = "fullmove.rpt";
        public const string apoImp_prt = "apoImp.prt";
        public const string par_itr = "par.itr";
        public const string rec_itr = "rec.itr";
        public const string sim_itr = "sim.itr";
        public const string opt_itr = "opt.itr";
        public const string full_opt_itr = "full_opt.itr";
        /// <summary>
        /// stats_ is a prefix, not a full name. ssdstats_datt differs from ssdstats_dat only by the
        /// extra t in its extension.
        /// </summary>
        public const string stats_ = "stats_";
        public const string stats_dat = "stats.dat";
        public const string ssdstats_dat = "ssdstats.dat";
        public const string ssdstats_datt = "ssdstats.datt";


        //PID files
        public const string ApSparseExePID_txt = "ApSparseExePID.txt";
        public const string APConSvrPID_txt = "APConSvrPID.txt";
        public const string APMainPID_txt = "APMainPID.txt";

        //Lock file
        public const string AOLEngine_Lock = "AOLEngine.Lock";

        //**************************************************************
        // For All WelraRel and AOLCommon assembly names, 
        // identifier--Name to represent an executable, assembly, before version 25 (exclusive).
        public static string CIMIO_RTO;
        /// <summary>
        /// Process name and executable file name pairs. Every NNN identifier except AspenOnLineNNN
        /// gets VersionHelper.ExecutableNameSuffix appended in the static constructor; the others
        /// are fixed. The _EXE and _Exe forms add an upper-case ".EXE" to the base name.
        /// </summary>
        public static string CIMIO_RTO_EXE;
        public static string AOLServiceNNN;
        public static string AOLServiceNNN_EXE;
        public static string AOLServiceInteractiveNNN;
        public static string AOLServiceInteractiveNNN_Exe;
        public static string AOLServiceInteractiveCMDNNN;
        public static string AOLServiceInteractiveCMDNNN_Exe;
        public static string APODSvrNNN;
        public static string APODSvrNNN_EXE;
        public static string APOEngineNNN;
        public static string APOEngineNNN_EXE;
        public static string APOWdgNNN;
        public static string APOWdgNNN_EXE;
        public static string APOConfigNNN;
        public static string APOConfigNNN_EXE;
        public static string ApoOff2OnNNN;
        public static string ApoOff2OnNNN_EXE;
        public static string ApoOff2OnNNN_TXT;
        public static string APOWnNNN;
        public static string APOWnNNN_EXE;
        public static string AspenOnLineNNN;
        public static string AspenOnLineNNN_EXE;
        public static string APOManagerNNN;
        public static string APOManagerNNN_EXE;
        public static string AspenOnLineProjectManager;
        public static string AspenOnLineProjectManager_EXE;
        public static string AspenOnlineExportPreV11Utils;
        public static string AspenOnlineExportPreV11Project;
        public static string HYSYS;
        public static string HYSYS_EXE;
        public static string ASPENHYSYS;
        public static string ASPENHYSYS_EXE;
        public static string APWN;
        public static string APWN_EXE;
        public static string ASPENPLUS;
        public static string ASPENPLUS_EXE;
        public static string APMAIN;
        public static string APMAIN_EXE;
        public static string APROPCONNECT;
        public static string APROPCONNECT_EXE;
        public static string APCONSVR;
        public static string APCONSVR_EXE;
        public static string APSPARSEEXE;
        public static string APSPARSEEXE_EXE;
        public static string APSPAR_1;
        public static string APSPAR_1_EXE;
        public static string ASPENMODELER;
        public static string ASPENMODELER_EXE;
        public static string SIM_SERVER;
        public static string SIM_SERVER_EXE;
        public static string AM_TASK_SERVER;
        public static string AM_TASK_SERVER_EXE;
        public static string ASPENPROPERTIES;
        public static string ASPENPROPERTIES_EXE;
        public static string APROPMAIN;
        public static string APROPMAIN_EXE;
        public static string ASPENEDR;
        public static string ASPENEDR_EXE;
        public static string Excel;
        public static string Excel_EXE;

        /// <summary>
        /// Runs once, before the first access to any static field, property or method of the class;
        /// const reads do not trigger it. It runs after the static field initializers for
        /// m_AOLRelatedExecutableNames, AspenOnLineHelp_chm and m_lstAMFilePrefix. If a
        /// VersionHelper property throws here, the runtime raises TypeInitializationException, and
        /// every later use of the class in the process fails the same way.
        /// </summary>
        static FileNames()
        {
             
            // Pattern for every database group: the database and logical names are stem + edition
            // suffix, and the data file is the data logical name + ".mdf". With a suffix X,
            // AOLSysDBName is AOLSysX and AOLSysDataFileName is AOLSysDataX.mdf.
            AOLSysDBName = "AOLSys" + VersionHelper.ExternalVersionPrettyEdition;
            AOLSysDataFileLogicName = "AOLSysData" + VersionHelper.ExternalVersionPrettyEdition;
            AOLSysDataFileName = AOLSysDataFileLogicName + "." + SQLDataFileExt;
            AOLSysLogFileLogicName = "AOLSysLog" + VersionHelper.ExternalVersionPrettyEdition;
            // The log file name is built from the data logical name, not from
            // AOLSysLogFileLogicName, giving AOLSysDataX_log.ldf. This is exactly what
            // GetSQLLogFilePathNameFromDataFilePathName derives from the data file name, and the
            // same holds for all nine groups.
            AOLSysLogFileName = AOLSysDataFileLogicName + "_log." + SQLLogFileExt;

            AOLSettingsDBName = "AOLSettings" + VersionHelper.ExternalVersionPrettyEdition;
            AOLSettingsDataFileLogicName = "AOLSettingsData" + VersionHelper.ExternalVersionPrettyEdition;
            AOLSettingsDataFileName = AOLSettingsDataFileLogicName + "." + SQLDataFileExt;
            AOLSettingsLogFileLogicName = "AOLSettingsLog" + VersionHelper.ExternalVersionPrettyEdition;
            AOLSettingsLogFileName = AOLSettingsDataFileLogicName + "_log." + SQLLogFileExt;


            // Config reuses the const stem, so these names and the result of GetConfigMDBName
            // share one stem.
            Config = FileNames.Config_mdbWOExt;
            ConfigData = "ConfigData";
            ConfigLog = "ConfigLog";
            ConfigDBName = Config + VersionHelper.ExternalVersionPrettyEdition;
            ConfigDataFileLogicName = ConfigData + VersionHelper.ExternalVersionPrettyEdition;
            ConfigDataFileName = ConfigDataFileLogicName + "." + FileNames.SQLDataFileExt;
            // With suffix X this gives ConfigDataX.mdf and ConfigDataX_B.mdf.
            ConfigDataFileName_B = ConfigDataFileLogicName + "_B." + FileNames.SQLDataFileExt;
            ConfigDBNamePreviousVersion = Config + VersionHelper.ExternalVersionPrettyEditionPrevious;
            ConfigDataFileLogicNamePreviousVersion = ConfigData + VersionHelper.ExternalVersionPrettyEditionPrevious;
            ConfigDataFileNamePreviousVersion = ConfigDataFileLogicNamePreviousVersion + "." + FileNames.SQLDataFileExt;
            ConfigDataFileNamePreviousVersion_B = ConfigDataFileLogicNamePreviousVersion + "_B." + FileNames.SQLDataFileExt;
            ConfigLogFileLogicName = ConfigLog + VersionHelper.ExternalVersionPrettyEdition;
            ConfigLogFileName = ConfigDataFileLogicName + "_log." + SQLLogFileExt;
            ConfigLogFileLogicNamePreviousVersion = ConfigLog + VersionHelper.ExternalVersionPrettyEditionPrevious;
            // With previous suffix P the previous-edition names are ConfigP, ConfigDataP.mdf,
            // ConfigDataP_B.mdf and ConfigDataP_log.ldf.
            ConfigLogFileNamePreviousVersion = ConfigDataFileLogicNamePreviousVersion + "_log." + SQLLogFileExt;

            RunInfo = FileNames.RunInfo_mdbWOExt;
            RunInfoData = "RunInfoData";
            RunInfoLog = "RunInfoLog";
            RunInfoDBName = RunInfo + VersionHelper.ExternalVersionPrettyEdition;
            RunInfoDataFileLogicName = RunInfoData + VersionHelper.ExternalVersionPrettyEdition;
            RunInfoDataFileName = RunInfoDataFileLogicName + "." + SQLDataFileExt;
            RunInfoDataFileName_B = RunInfoDataFileLogicName + "_B." + SQLDataFileExt;
            // For RunInfo, only the data file and its logical name get previous-edition forms.
            RunInfoDataFileLogicNamePreviousVersion = RunInfoData + VersionHelper.ExternalVersionPrettyEditionPrevious;
            RunInfoDataFileNamePreviousVersion = RunInfoDataFileLogicNamePreviousVersion + "." + SQLDataFileExt;

            RunInfoLogFileLogicName = RunInfoLog + VersionHelper.ExternalVersionPrettyEdition;
            RunInfoLogFileName = RunInfoDataFileLogicName + "_log." + SQLLogFileExt;

            VarListDBName = "VarList" + VersionHelper.ExternalVersionPrettyEdition;
            VarListDataFileLogicName = "VarListData" + VersionHelper.ExternalVersionPrettyEdition;
            VarListDataFileName = VarListDataFileLogicName + "." + SQLDataFileExt;
            VarListLogFileLogicName = "VarListLog" + VersionHelper.ExternalVersionPrettyEdition;
            VarListLogFileName = VarListDataFileLogicName + "_log." + SQLLogFileExt;


            DistanceDBName = "Distance" + VersionHelper.ExternalVersionPrettyEdition;
            // The Distance logical names use the short stems DData and DLog rather than the
            // database stem, so its data file is DDataX.mdf.
            DistanceDataFileLogicName = "DData" + VersionHelper.ExternalVersionPrettyEdition;
            DistanceDataFileName = DistanceDataFileLogicName + "." + SQLDataFileExt;
            DistanceLogFileLogicName = "DLog" + VersionHelper.ExternalVersionPrettyEdition;
            DistanceLogFileName = DistanceDataFileLogicName + "_log." + SQLLogFileExt;

            SSDRTConfigDBName = "SSDRTConfig" + VersionHelper.ExternalVersionPrettyEdition;
            SSDRTConfigDataFileLogicName = "SSDRTConfigData" + VersionHelper.ExternalVersionPrettyEdition;
            SSDRTConfigDataFileName = SSDRTConfigDataFileLogicName + "." + SQLDataFileExt;
            SSDRTConfigLogFileLogicName = "SSDRTConfigLog" + VersionHelper.ExternalVersionPrettyEdition ;
            SSDRTConfigLogFileName = SSDRTConfigDataFileLogicName + "_log." + SQLLogFileExt;

            EngRTConfigDBName = "EngRTConfig" + VersionHelper.ExternalVersionPrettyEdition;
            EngRTConfigDataFileLogicName = "EngRTConfigData" + VersionHelper.ExternalVersionPrettyEdition;
            EngRTConfigDataFileName = EngRTConfigDataFileLogicName + "." + SQLDataFileExt;
            // Gives EngRTConfigDataX_Next.mdf and EngRTConfigDataX_log_Next.ldf.
            EngRTConfigDataFileName_Next = EngRTConfigDataFileLogicName + "_Next." + SQLDataFileExt;
            EngRTConfigLogFileLogicName = "EngRTConfigLog" + VersionHelper.ExternalVersionPrettyEdition;
            EngRTConfigLogFileName = EngRTConfigDataFileLogicName + "_log." + SQLLogFileExt;
            EngRTConfigLogFileName_Next = EngRTConfigDataFileLogicName + "_log_Next." + SQLLogFileExt;

            SSD_NextFile_Locker_txt = "SSD_NextFile_Locker.txt";
            Engine_NextFile_Locker_txt = "Engine_NextFile_Locker.txt";

            TempConfigDBName = "TempConfig" + VersionHelper.ExternalVersionPrettyEdition;
            TempConfigDataFileLogicName = "TempConfigData" + VersionHelper.ExternalVersionPrettyEdition;
            TempConfigDataFileName = TempConfigDataFileLogicName + "." + SQLDataFileExt;
            TempConfigLogFileLogicName = "TempConfigLog" + VersionHelper.ExternalVersionPrettyEdition;
            TempConfigLogFileName = TempConfigDataFileLogicName + "_log." + SQLLogFileExt;


            // Built here rather than as constants because Path.DirectorySeparatorChar is a runtime
            // value, not a compile-time constant.
            Separator_EngLstIO_Log = Path.DirectorySeparatorChar.ToString() +FileNames.EngLstIO_Log;
            Separator_SSDLstIO_Log = Path.DirectorySeparatorChar.ToString() +FileNames.SSDLstIO_Log;
            Separator_EngineLog_Log = Path.DirectorySeparatorChar.ToString() +FileNames.EngineLog_Log;
            Separator_SsdLog_Log = Path.DirectorySeparatorChar.ToString() +FileNames.SsdLog_Log; 

            //**************************************************************
            // For All assembly names, 
            // identifier--Name to represent an executable, assembly, before version 25 (exclusive).
            // Version 25 and above will use this assembly names without version info in all its previous use
            CIMIO_RTO = "CIMIO_RTO"; 
            CIMIO_RTO_EXE = "CIMIO_RTO.EXE";
            // The suffix is appended with no separator, so the process name is AOLSERVICE followed
            // directly by ExecutableNameSuffix.
            AOLServiceNNN = "AOLSERVICE" + VersionHelper.ExecutableNameSuffix;
            AOLServiceNNN_EXE = AOLServiceNNN + ".EXE";
            AOLServiceInteractiveNNN = "AOLServiceInteractive" + VersionHelper.ExecutableNameSuffix;
            AOLServiceInteractiveNNN_Exe = AOLServiceInteractiveNNN + ".EXE";
            AOLServiceInteractiveCMDNNN = "AOLServiceInteractiveCMD" + VersionHelper.ExecutableNameSuffix;
            AOLServiceInteractiveCMDNNN_Exe = AOLServiceInteractiveCMDNNN + ".EXE";
            APODSvrNNN = "APODSVR" + VersionHelper.ExecutableNameSuffix;
            APODSvrNNN_EXE = APODSvrNNN + ".EXE";
            APOEngineNNN = "APOENGINE" + VersionHelper.ExecutableNameSuffix;
            APOEngineNNN_EXE = APOEngineNNN + ".EXE";
            APOWdgNNN = "APOWDG" + VersionHelper.ExecutableNameSuffix;
            APOWdgNNN_EXE = APOWdgNNN + ".EXE";
            APOConfigNNN = "APOCONFIG" + VersionHelper.ExecutableNameSuffix;
            APOConfigNNN_EXE = APOConfigNNN + ".EXE";
            ApoOff2OnNNN = "APOOFF2ON" + VersionHelper.ExecutableNameSuffix;
            ApoOff2OnNNN_EXE = ApoOff2OnNNN + ".EXE";
            ApoOff2OnNNN_TXT = ApoOff2OnNNN + ".txt";
            APOWnNNN = "APOWN" + VersionHelper.ExecutableNameSuffix;
            APOWnNNN_EXE = APOWnNNN + ".EXE";
            // Unlike every other NNN name, no suffix is added here, so this process name is the
            // same in every edition.
            AspenOnLineNNN = "AspenOnLine";    //25.0.0 no version info
            AspenOnLineNNN_EXE = AspenOnLineNNN   + ".EXE";       
            APOManagerNNN = "APOMANAGER" + VersionHelper.ExecutableNameSuffix;
            APOManagerNNN_EXE = APOManagerNNN + ".EXE";
            AspenOnLineProjectManager = "AspenOnLineProjectManager";
            AspenOnLineProjectManager_EXE = AspenOnLineProjectManager + ".EXE";
            // These two hold complete file names ending in .EXE and have no separate base-name
            // field.
            AspenOnlineExportPreV11Utils = "ExportPreV11Utils.EXE";      //25.0.0 no version info
            AspenOnlineExportPreV11Project = "ExportPreV11Project.EXE";   //25.0.0 no version info
            HYSYS = "HYSYS";
            HYSYS_EXE = "HYSYS.EXE";
            ASPENHYSYS = "ASPENHYSYS";
            ASPENHYSYS_EXE = ASPENHYSYS + ".EXE";
            APWN = "APWN";
            APWN_EXE = "APWN.EXE";
            ASPENPLUS = "ASPENPLUS";
            ASPENPLUS_EXE = ASPENPLUS + ".EXE";
            APMAIN = "APMAIN";
            APMAIN_EXE = "APMAIN.EXE";
            APROPCONNECT = "APROPCONNECT";
            APROPCONNECT_EXE = "APROPCONNECT.EXE";
            APCONSVR = "APCONSVR";
            APCONSVR_EXE = "APCONSVR.EXE";
            APSPARSEEXE = "APSPARSEEXE";
            APSPARSEEXE_EXE = "APSPARSEEXE.EXE";
            APSPAR_1 = "APSPAR~1";
            APSPAR_1_EXE = "APSPAR~1.EXE";
            ASPENMODELER = "ASPENMODELER";
            ASPENMODELER_EXE = ASPENMODELER + ".EXE";
            SIM_SERVER = "SIM_SERVER";
            SIM_SERVER_EXE = "SIM_SERVER.EXE";
            AM_TASK_SERVER = "AM_TASK_SERVER";
            AM_TASK_SERVER_EXE = "AM_TASK_SERVER.EXE";
            ASPENPROPERTIES = "ASPENPROPERTIES";
            ASPENPROPERTIES_EXE = "ASPENPROPERTIES.EXE";
            APROPMAIN = "APROPMAIN";
            APROPMAIN_EXE = "APROPMAIN.EXE";
            ASPENEDR = "ASPENEDR";
            ASPENEDR_EXE = ASPENEDR + ".EXE";
            Excel = "EXCEL";
            Excel_EXE = "EXCEL.EXE";

            }

        /// <summary>
        /// Backing store for AOLRelatedExecutableNames; the field initializer creates it empty and
        /// the first get fills it.
        /// </summary>
        private static Dictionary<string, string> m_AOLRelatedExecutableNames = new Dictionary<string, string>();

        /// <summary>
        /// Maps process name to executable file name for 22 entries; the NNN entries carry the
        /// edition suffix. The interactive service and CMD names, AspenOnLineNNN,
        /// AspenOnLineProjectManager, the export utilities, APROPCONNECT, ASPENPROPERTIES and
        /// APROPMAIN are not in the map.
        /// </summary>
        public static Dictionary<string, string> AOLRelatedExecutableNames
        {
            get
            {
                // An empty dictionary is the only fill trigger. The same mutable instance is
                // returned to every caller, so an entry one caller adds or removes is seen by all,
                // and if a caller empties it, the next get refills it.
                if (m_AOLRelatedExecutableNames.Count == 0)
                {
                    // Add throws ArgumentException on a duplicate key. The keys here all have
                    // different stems and are compared case-sensitively by the default string
                    // comparer.
                    m_AOLRelatedExecutableNames.Add(CIMIO_RTO, CIMIO_RTO_EXE);
                    m_AOLRelatedExecutableNames.Add(AOLServiceNNN, AOLServiceNNN_EXE);
                    m_AOLRelatedExecutableNames.Add(APODSvrNNN, APODSvrNNN_EXE);
                    m_AOLRelatedExecutableNames.Add(APOEngineNNN, APOEngineNNN_EXE);
                    m_AOLRelatedExecutableNames.Add(APOWdgNNN, APOWdgNNN_EXE);
                    m_AOLRelatedExecutableNames.Add(APOConfigNNN, APOConfigNNN_EXE);
                    m_AOLRelatedExecutableNames.Add(ApoOff2OnNNN, ApoOff2OnNNN_EXE);
                    m_AOLRelatedExecutableNames.Add(APOWnNNN, APOWnNNN_EXE);
                    m_AOLRelatedExecutableNames.Add(APOManagerNNN, APOManagerNNN_EXE);
                    m_AOLRelatedExecutableNames.Add(HYSYS, HYSYS_EXE);
                    m_AOLRelatedExecutableNames.Add(ASPENHYSYS, ASPENHYSYS_EXE);
                    m_AOLRelatedExecutableNames.Add(APWN, APWN_EXE);
                    m_AOLRelatedExecutableNames.Add(ASPENPLUS, ASPENPLUS_EXE);
                    m_AOLRelatedExecutableNames.Add(APMAIN, APMAIN_EXE);
                    m_AOLRelatedExecutableNames.Add(APCONSVR, APCONSVR_EXE);
                    m_AOLRelatedExecutableNames.Add(APSPARSEEXE, APSPARSEEXE_EXE);
                    m_AOLRelatedExecutableNames.Add(APSPAR_1, APSPAR_1_EXE);
                    m_AOLRelatedExecutableNames.Add(ASPENMODELER, ASPENMODELER_EXE);
                    m_AOLRelatedExecutableNames.Add(SIM_SERVER, SIM_SERVER_EXE);
                    m_AOLRelatedExecutableNames.Add(AM_TASK_SERVER, AM_TASK_SERVER_EXE);
                    m_AOLRelatedExecutableNames.Add(ASPENEDR, ASPENEDR_EXE);
                    m_AOLRelatedExecutableNames.Add(Excel, Excel_EXE);
                }
                return m_AOLRelatedExecutableNames;
            }
        }


        //**************************************************************
        // Variant-Related
        //
        public static string AspenOnLineHelp_chm = "aspenonlinehelp.chm"; //25.0.0

        /// <summary>
        /// Uses the running process's name, which has no .exe extension, so a process named Foo
        /// gets Foo_Debug.log; processes with the same name share one file name.
        /// </summary>
        public static string GetProcessDebugFileName()
        {
            return Process.GetCurrentProcess().ProcessName + "_Debug.log";
        }

        /// <summary>
        /// Returns the versioned Config database file name.
        /// </summary>
        /// <returns></returns>
        public static string GetConfigMDBName()
        {
            // Error pattern used throughout: any exception is caught into sError, then extended
            // with the routine name before being returned or thrown.
            string sError = String.Empty;
            string sMDBName = String.Empty;
            try
            {
                //2014-09-19 30.0.0
                sMDBName = FileNames.Config_mdbWOExt + VersionHelper.ExternalVersionPrettyEdition + ".mdb"; //{Config.mdbWOExt}{YYYY}.mdb
            }
            catch (Exception exc)
            {
                sError = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sError.Length > 0)
            {
                // Appends the reflected class name and method signature, for example
                // Routine=FileNames.System.String GetConfigMDBName().
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Unlike most helpers here, this one throws instead of returning the text. The new
                // Exception carries the original message and stack trace as text, not as
                // InnerException.
                throw new Exception(sError);
            }
            // With edition suffix X the result is ConfigX.mdb, a bare file name with no folder.
            return sMDBName;
        }

        /// <summary>
        /// sDataFilePathName ends with .mdf.
        /// sLogFilePathName ends with _log.ldf
        /// </summary>
        /// <param name="sDataFilePathName"></param>
        /// <param name="sLogFilePathName"></param>
        /// <returns></returns>
        public static string GetSQLLogFilePathNameFromDataFilePathName(string sDataFilePathName, out string sLogFilePathName)
        {
            string sError = "";
            // Cleared first so the out value is defined even when the method fails.
            sLogFilePathName = "";
            try
            {
                //sDataFilePathName ends with .mdf.
                //sLogFilePathName ends with _log.ldf
                sLogFilePathName = Path.GetFileNameWithoutExtension(sDataFilePathName);
                // The input's extension is dropped whatever it is, .mdf or not. For example,
                // C:\Data\ConfigDataX.mdf gives the stem ConfigDataX, and this line turns it into
                // ConfigDataX_log.ldf.
                sLogFilePathName = sLogFilePathName + "_log" + "." + SQLLogFileExt;
                // Re-attaches the input's folder, giving C:\Data\ConfigDataX_log.ldf. For a bare
                // file name, GetDirectoryName returns an empty string and the result is just the
                // log name. For null input, Path.Combine throws after the out value has already
                // been set to "_log.ldf", so callers must check the returned error first.
                sLogFilePathName = Path.Combine(Path.GetDirectoryName(sDataFilePathName), sLogFilePathName);
            }
            catch (Exception exc)
            {
                sError = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // Empty on success; otherwise the message, stack trace and routine name.
            return sError;
        }

        /// <summary>
        /// Derives the path of the RunInfo data file in the same folder as a current-edition Config
        /// data file. For example, D:\Backup\CONFIGDATAX.MDF becomes D:\Backup\RunInfoDataX.mdf.
        /// </summary>
        public static string GetRunInfoDataFilePathNameFromConfigDataFilePathName(string sConfigDataFilePathName, out string sRunInfoDataFilePathName)
        {
            string sError = "";
            sRunInfoDataFilePathName = "";
            try
            {
                string configDataFileName_BackupFolder = Path.DirectorySeparatorChar.ToString() + ConfigDataFileName;
                // The check is case-insensitive and requires a separator before the file name. A
                // bare file name fails it, and so does a previous-edition file such as
                // ConfigDataP.mdf. Null input throws here and comes back as an error.
                if (!sConfigDataFilePathName.EndsWith(configDataFileName_BackupFolder, StringComparison.InvariantCultureIgnoreCase))
                {
                    // A mismatch is reported through the localized DoesNotEndWith2 text, and the
                    // out value stays empty.
                    sError = sConfigDataFilePathName + " " + AOLLocalization.Properties.Resources.DoesNotEndWith2 + " " + configDataFileName_BackupFolder; //"{0} does not end with {1}"
                }
                else
                {
                    // Removes the separator and the file name, leaving the folder without a
                    // trailing separator, which is why the next line adds one back.
                    string sConfigFolder = sConfigDataFilePathName.Substring(0, sConfigDataFilePathName.Length - configDataFileName_BackupFolder.Length);
                    sRunInfoDataFilePathName = sConfigFolder + Path.DirectorySeparatorChar + RunInfoDataFileName;
                }
            }
            catch (Exception exc)
            {
                sError = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }



        /// <summary>
        /// Builds the HEO file name from a generic file name by inserting "_" and the top EO subflowsheet
        /// name before the extension, e.g. SSRTCalibrationData.NNN.gen becomes SSRTCalibrationData.NNN_TowerEO.gen.
        /// Throws on error.
        /// </summary>
        /// <param name="sGenericFileName">Generic File Name serves as input, for output it will contain essential 
        /// information to deduct the corresponding HEO File Name</param>
        /// <param name="sTopEOSubflowsheet">Please note that it is NOT fully-qualified top EO subflowsheet name</param>
        /// <returns></returns>
        public static string GenericFileNameToHEOFileName(string sGenericFileName, string sTopEOSubflowsheet)
        {
            // Only the last extension counts, and any folder in the input is dropped. For example,
            // C:\Runs\SSRTCalibrationData.NNN.gen with TowerEO gives
            // SSRTCalibrationData.NNN_TowerEO.gen. An input with no extension gets the suffix at
            // its end. sTopEOSubflowsheet is inserted unchanged, so it must already be valid
            // inside a file name.
            string sError = "";
            string sFileName = "";
            try
            {
                //Please note, we change the file naming convention for the reason that file can't contain   "EOTopSub:A"
                sFileName = Path.GetFileNameWithoutExtension(sGenericFileName) + "_" + sTopEOSubflowsheet + Path.GetExtension(sGenericFileName);
            }
            catch (Exception exc)
            {
                sError = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
                // Throws, like GetConfigMDBName, rather than returning the error text.
                throw new Exception(sError);
            }
            return sFileName;
        }

        /// <summary>
        /// 30.0.0, Rename
        /// </summary>
        /// <param name="lstExistingName"></param>
        /// <param name="sDCRunName"></param>
        /// <returns></returns>
        public static string GetDefaultDCRunName(List<string> lstExistingName, out string sDCRunName)
        {
            string sError = String.Empty;
            // Set to a fresh candidate on every pass; on success it holds the first name not
            // already taken, in its original case.
            sDCRunName = String.Empty;
            try
            {
                while (true)
                {
                    // Each candidate is "DCRun-" plus the current time as formatted by AOLTime
                    // with "-" as the separator.
                    sDCRunName = "DCRun-" + AOLTime.TimeAsFileFolderNameSuffixWithSeparator("-");
                    // The upper-cased candidate is what gets looked up, and List.Contains compares
                    // case-sensitively, so lstExistingName must hold upper-case names for a clash
                    // to be detected. The returned name keeps its original case.
                    string sDCRunID = sDCRunName.ToUpper();
                    // A null list throws here; the error is returned and sDCRunName keeps the
                    // first candidate.
                    if (!lstExistingName.Contains(sDCRunID))
                    {
                        break;
                    }
                    // The pause lets the clock advance so a later candidate can differ. If
                    // AOLTime's text is coarser than 10 ms, several passes may repeat the same
                    // candidate before it changes.
                    Thread.Sleep(10); //Sleep 10 milliseconds to ensure "datetime now" will be different in next iteration
                }
            }
            catch (Exception exc)
            {
                sError = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }



        /// <summary>
        /// If sContent contains special charachter for a file name, replace as space
        /// We discard this strategy after 27.0.0, becaue it creates additional complication as we use
        /// FileUtils.GetTagNameCSV and FileUtils.NormalizeFileName. (See comment in the funtion).
        /// </summary>
        /// <param name="sContent"></param>
        public static string HandleSpecialChaInFileName(ref string sContent) //OBSOLETE 27.0.0
        {
            string sError = string.Empty;
            // Each entry is deleted, not replaced, in array order, each from the result of the
            // earlier removals; for example, a;b<c becomes abc. A lone double quote is kept,
            // because only a doubled one is listed.
            string[] arrstringSpecialCha = new string[] { ";", "'", "?", "<", ">", "\"" + "\"", ">=", "=<", "||", "[", "]", "&", "|", "''" };
            try
            {
                for (int i = 0; i < arrstringSpecialCha.Length; i++)
                {
                    // The Contains test only skips a Replace call that would change nothing.
                    if (sContent.Contains(arrstringSpecialCha[i]))
                    {
                        sContent = sContent.Replace(arrstringSpecialCha[i], string.Empty);//5.5.28g
                    }
                }
                // After the deletions, the path characters :, \, / and * are swapped for
                // AOLConstants replacement strings rather than removed, so each still leaves a
                // marker where it stood.
                sContent = sContent.Replace(":", AOLConstants.ColonReplacement).Replace("\\", AOLConstants.ObliqueReplacement).Replace("/", AOLConstants.ReverseOliqueReplacement).Replace("*", AOLConstants.AsteriskReplacement);
            }
            catch (Exception exc)
            {
                // On failure, for example with null sContent, the ref value is left as it was when
                // the exception occurred.
                sError = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            // Returns only the error text; the cleaned name comes back through the ref parameter.
            return sError;
        }

        //For additional file for AtModelManager/AnLib, (.HST, scl, sfl), V10 and before is written hardcodely.
        //Starting with V11 file names are defined in XML config file at ConfigData.mdb at absolute path
        //c:\Program Files\BelneLia\BelneLia AspenOnLine R11.1\defaultoption.xml
        //
        //The prefixes are now taken from the names of AMFilePrefixEnum.
        public static List<string> m_lstAMFilePrefix = new List<string>();
        /// <summary>
        /// Fills the shared m_lstAMFilePrefix once from the names of AMFilePrefixEnum, in the order
        /// Enum.GetNames returns them; later calls return at once.
        /// </summary>
        private static string InitializeAMFilePrefix()
        {
            string sError = "";
            try
            {
                // A non-empty list counts as already initialized. Because the field is public,
                // whatever other code places in it is used as the prefix list. An enum with no
                // names leaves the list empty, so the fill is retried on every call.
                if (m_lstAMFilePrefix.Count > 0) return sError;
                m_lstAMFilePrefix = System.Linq.Enumerable.ToList<string>(Enum.GetNames(typeof(WelraRel.AMFilePrefixEnum))); //R11 Simple code and no longer need AM_HIST_PREFIX

            }
            catch (Exception exc)
            {
                sError = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// use for %AO_HOME%\Config\undefopt.xml and etc
        /// Array count = 0 , indicates error
        /// </summary>
        /// <param name="sModelName"></param>
        /// <param name="arrAMHistFileName"></param>
        /// <returns></returns>
        public static string GetAMHistFielNames(string sModelName, out string[] arrAMHistFileName)
        {
            string sError = "";
            // Stays null when initialization or building fails; on success it has one entry per
            // prefix, in prefix-list order.
            arrAMHistFileName = null;
            try
            {
                // Initialization errors pass through, and this method's routine name is appended
                // to them below as well, so the text names both routines.
                sError = InitializeAMFilePrefix();
                if (sError == "")
                {
                    // The array length follows the prefix list at the time of the call.
                    arrAMHistFileName = new string[m_lstAMFilePrefix.Count];
                    for (int i = 0; i < arrAMHistFileName.Length; i++)
                    {
                        // Plain concatenation with no separator: prefix P and model M1 give PM1.
                        arrAMHistFileName[i] = m_lstAMFilePrefix[i] + sModelName;
                    }
                }
            }
            catch (Exception exc)
            {
                sError = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sError != "")
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }

        /// <summary>
        /// ModelSaveName
        /// 2008-09-19 Rewrote
        /// </summary>
        public static string ModelSaveFlags(string sSaveFilesToHist, string sModelSaveName, out bool bSaveModel, string[] arrAMHistFileName, out bool[] arrAMSaveFlag)
        {
            string sError = "";
            bSaveModel = false;
            arrAMSaveFlag = null;
            try
            {
                // One flag per history file name, aligned by index with arrAMHistFileName, all
                // starting false. A null array throws, leaving arrAMSaveFlag null and an error
                // returned.
                arrAMSaveFlag = new bool[arrAMHistFileName.Length];
                for (int i = 0; i < arrAMSaveFlag.Length; i++) { arrAMSaveFlag[i] = false; }
                // An empty filter string leaves bSaveModel and every flag false.
                if (sSaveFilesToHist.Length > 0)
                {
                    // Filters are upper-cased and split by AOLConstants.CharArraySemicolon. For
                    // example, " a ; ;b" yields "A ", " " and "B"; trimming below leaves A, an
                    // empty entry that is skipped, and B.
                    string[] arrSaveFilesToHist = sSaveFilesToHist.ToUpper().Split(AOLConstants.CharArraySemicolon);
                    // ToString on a string returns that same string, so the model name is matched
                    // as given. A null sModelSaveName throws here and comes back as an error, but
                    // only when filters are present.
                    string sModelSaveNameID = sModelSaveName.ToString();
                    for (int j = 0; j < arrSaveFilesToHist.Length; j++)
                    {
                        string sSaveFileToHist = arrSaveFilesToHist[j].Trim();
                        if (sSaveFileToHist.Length == 0) continue;
                        string sPattern;
                        // Each filter becomes a regular expression through
                        // StringUtils.FilterToPattern. If that reports an error, the loop stops,
                        // flags set by earlier filters stay set, and the error is returned.
                        sError = StringUtils.FilterToPattern(sSaveFileToHist, out sPattern);
                        if (sError.Length > 0) break;
                        // Matching ignores case, so upper-casing the filters does not stop
                        // lower-case names from matching. One filter can set bSaveModel and any
                        // number of file flags in the same pass.
                        if (!bSaveModel && Regex.IsMatch(sModelSaveNameID, sPattern, RegexOptions.IgnoreCase))
                        {
                            bSaveModel = true;
                        }
                        for (int i = 0; i < arrAMHistFileName.Length; i++)
                        {
                            // Once a flag is true, no later filter clears it, so each flag ends up
                            // true if any filter matches its name. For example, filters A and B
                            // set the flags of names matched by either.
                            if (!arrAMSaveFlag[i] && Regex.IsMatch(arrAMHistFileName[i], sPattern, RegexOptions.IgnoreCase))
                            {
                                arrAMSaveFlag[i] = true;
                            }
                        }
                    }//end j loop
                }
            }
            catch (Exception exc)
            {
                sError = exc.Message + "\r\n" + exc.StackTrace;
            }
            if (sError.Length > 0)
            {
                sError = sError + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            }
            return sError;
        }
    }
}
