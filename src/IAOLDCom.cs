/*
 * Service contract for registering, cloning, moving, checking and deleting projects, for file,
 * folder and registry work, for SQL access to a settings database and to per-project databases,
 * for text-dump export and import with post-import fixes, and for building temporary projects.
 * Most operations return a string and pass their other results through out or ref parameters, so
 * data comes back in those parameters rather than in the return value. Many database calls take
 * the same password, database file path and database name trio. Several tasks span more than one
 * call, with one call's outputs matching the next call's inputs, for example a temporary
 * connection that is created and later closed, or a dump that is loaded and then followed by
 * fixes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

namespace WelraRel
{
	public interface IAOLDCom
	{
		/// <summary>
		/// Takes a tag count and a tag-name array plus ref arrays for quality, data type, numeric
		/// and character values, steady-state settings, filters, limits and flags. Because these
		/// arrays are ref, callers must pass initialized arrays, and the call may fill them or
		/// replace them. arrIErr and ierror are also ref. The parameter list matches
		/// IAOLDataServer.GetTagAttributes2 apart from the leading sProjectName.
		/// </summary>
		string GetTagAttributesForAW2(string sProjectName, int nTags, string[] arrTagName, ref short[] arrQual, ref short[] arrDataType, ref float[] arrValue, ref string[] arrCValue, ref short[] arrSSMethod, ref short[] arrSSTimeSpan, ref short[] arrAveragePeriod, ref short[] arrSSType, ref double[] arrSSTrendTol, ref double[] arrSSTol, ref double[] arrHeavyFilter, ref double[] arrLightFilter, ref double[] arrUpperLimit, ref double[] arrLowerLimit, ref short[] arrUpperLimitFlag, ref short[] arrLowerLimitFlag, ref short[] arrBadFlagFrozenVal, ref short[] arrIErr, ref short ierror);

		/// <summary>
		/// This method and GetProjectNameListAll have identical signatures, so the compiler will
		/// not catch a call to one made in place of the other; the list comes back through an out
		/// parameter.
		/// </summary>
		string GetProjectNameList(out List<string> lstProjectName);
		string GetProjectNameListAll(out List<string> lstProjectName);

		string ServerName();

		/// <summary>
		/// Read-only, so the service type can be queried through this interface but not changed.
		/// </summary>
		short AOLServiceType { get; }
		string GetServiceLog(out string sContent);

		string CreateBlankProject(string sProjectpath, string sProjectName);
		string CloneProject(AOLAppTypeEnum iAppType, string sSourceProjectName, string sNewProjectName);
		/// <summary>
		/// This overload adds sNewProjectLocation; the three-argument overload has no location
		/// parameter.
		/// </summary>
		string CloneProject(AOLAppTypeEnum iAppType, string sSourceProjectName, string sNewProjectLocation, string sNewProjectName);

		string RegProject(AOLAppTypeEnum iAppType, string sProjectPath, string sProjectName, string sPw);
		string CleanSettingFiles(string sProjectTopDir, string sProjectName, string sClientMachineName);

		/// <summary>
		/// bForDeletion chooses between a deletion check and an unregistration check, and sMessage
		/// is an out parameter, so it is always assigned when the call returns normally.
		/// </summary>
		string CanProjectBeDeletedOrUnregistered(string sProjectName, bool bForDeletion, out string sMessage);
		string UnRegProject(string sProjectName);
		string DeleteProject(AOLAppTypeEnum iAOLAppType, string sProjectName);

		/// <summary>
		/// The new folder and name are out parameters, so callers learn the final names only after
		/// the move returns.
		/// </summary>
		string MoveTempProject(AOLAppTypeEnum iAOLAppType, string sOldParentFolder, string sOldProjectFolder, string sOldProjectName, string sNewParentFolder, out string sNewProjectFolder, out string sNewProjectName);

		/// <summary>
		/// ProjectExists and GetAOLProject are among the few members that return their result
		/// directly instead of through an out parameter.
		/// </summary>
		bool ProjectExists(string sProjectName);
		IAOLProject GetAOLProject(string sProjectName);

		string GetProjectPath(string sProjectName, out string sProjectPath);
		/// <summary>
		/// The verification result comes back in the out bool, separate from the returned string;
		/// TryConfigMDBPw follows the same pattern.
		/// </summary>
		string TryProjectPw(string sDBPathName, string sProjectName, string sPw, out bool bSuccessful);

		string TryConfigMDBPw(string sDBPathName, string sPw, out bool bVerified);

		bool Loaded { get; }

		string ServerTimeEnUS();
		/// <summary>
		/// Takes both a process name and a PID, and reports through bTerminated whether the process
		/// was ended.
		/// </summary>
		string TerminateProcess(string sProcessName, int iPID, out bool bTerminated);

		//sql db access for the AOLSettings DB
		string GetAOLSettingsRS(string sSQL, out DataTable rs);
		/// <summary>
		/// Takes no arguments, so whatever it waits on is held by the implementation.
		/// </summary>
		string WaitforOpenToComplete();
		string ExecuteNonQueryForAOLSettingsDB(string sSQL);
		/// <summary>
		/// Takes a change statement, a separate confirmation query and an integer target.
		/// ChangeAndConfirm has the same shape for project databases and adds the password, file
		/// path and database name.
		/// </summary>
		string ChangeAndConfirmForAOLSettingsDB(string sSQLChange, string sSQLConfirm, int nCountTarget);
		string CountRsForAOLSettingsDB(string sSQL, out int nCount);
		string GetConfigInfoForAOLSettingsDB(string sSQL, out object xObj);

		string AddSignalTags(string sProjectName, string sConfigDBPathName);
		string UpdateProjectName(string sCfgDBPathName, string sProjectName, string sPw);
		string SetModelPathes(string sProjectName, string sConfigDB, string sModelPath, string sOnLinePath, string sHistoryRoot, string sPw);
		string CheckModelPathes(string sOldProjectPath, string sNewProjectPath, string sPw);
		/// <summary>
		/// rs is passed by ref, so the call may replace the caller's DataTable reference; read rs
		/// again after the call. CommitCliRS has the same pattern for project databases.
		/// </summary>
		string CommitCliRSForAOLSettingsDB(string sSQL, ref DataTable rs);
		string CopyFilesAndFoldersFromOffDirToOnDir(string sModelName, string sNames, string sTypes, string sSrcDir, string sDesDir);
		string CopyFilesAndFolders(string sNames, string sTypes, string sSrcDir, string sDesDir);
		string CopyVarListInpAppdfFilesToOnDir(string sSrcProjectTopDir, string sModelName, string sOffDir, string sDesDir);
		string DirectoryExists(string sFolderPath, out bool bExist);
		string CreateDirectory(string sFolderPath);
		string DeleteDirectory(string sFolderPath, bool bRecursive);
		string CopyFolder(string sSourceDir, string sDestinationDir);
		/// <summary>
		/// bOverride controls how an existing destination is handled; MoveFile takes the same flag.
		/// </summary>
		string CopyFile(string sSourceFilePathName, string sDestinationFilePathName, bool bOverride);
		string MoveFile(string sSourceFilePathName, string sDestinationFilePathName, bool bOverride);
		string CleanupOldProjectFiles(string sPath);
		/// <summary>
		/// The encoding is an explicit parameter, not a default chosen by the implementation.
		/// </summary>
		string PutFileContent(string sFilePathName, Encoding xEncoding, string sFileContent);
		string SetRegValue(string sPath, string regValueName, string regValueValue);
		/// <summary>
		/// Takes an int, which matches the 32-bit DWORD registry type; string values go through
		/// SetRegValue instead.
		/// </summary>
		string SetDWORDRegValue(string sPath, string regValueName, int regValueValue);
		string GetAspenPlusRTOLicenseOption(out int iAspenPlusRTOLicenseOption);
		string DeleteFile(string sFilePathName, out bool bDone);
		/// <summary>
		/// Returns a list of bools through lstDone, whereas DeleteFile returns a single out bool.
		/// </summary>
		string DeleteAListOfFiles(List<string> lstFilePathName, out List<bool> lstDone);
		string FileExists(string sFilePathName, out bool bFileExists);
		string CleanVarListFiles(string sProjectTopDir);

		string GetPreV11DBNames(string sRegFolder, out string sOldConfigMDBName, out string sOldRunInfoMDBName);
		string GetProjectOwner(string sProjectname, out string sCurrentOwner);
		string IsProjectReferencedByPlantData(string sProjectName, out bool bIsReferenced, out string sPlantDataProjectName, out string sPlantDataDBPathName);
		string GetAllClientInfo(out List<string> lstClients);
		string GetProcInFo(string sProjectname, out string sEngine, out string sSSD, out string sConfig, out string sClients);

		string DenialMessage { get; set; }
		/// <summary>
		/// sProjectPath and sProjectName are ref, so they carry the caller's values in and may come
		/// back changed. bNeedToCreateProject is always assigned on a normal return.
		/// </summary>
		string CheckCreateProjectForActivation(string sCaseWorkingDir, string sTempCaseFileNameWOExt, string sModelName, AOLAppTypeEnum iAppType, APlusRunType iAPlusRunType, ref string sProjectPath, ref string sProjectName, out bool bNeedToCreateProject);
		string IsAnMDBInUse(string sMDBPathName, out bool bIsMDBInUse);

		string ExecuteCommands(string sPw, string sMSDBPathName, string[] arrCommand);//to run my tsql statements in a loop
		/// <summary>
		/// This overload adds sConfigDBNameU. ExecuteCommandsEx has the same parameters plus iStart
		/// and iStop bounds on arrCommand.
		/// </summary>
		string ExecuteCommands(string sPw, string sMSDBPathName, string sConfigDBNameU, string[] arrCommand);//to run my tsql statements in a loop
		string GetCliRS(string sPw, string sMSDBPathName, string sConfigDBNameU, string sSQL, out DataTable rs);
		string Table2TxtFile(string sPw, string sMSDBPathName, string sConfigDBNameU, string sTableName, string sSchemaIni, string sCommand, string sWorkDir, string sFileContentHeader);

		//sql db access for temp databases for export, analysis, import etc.
		string GetWholeDump(float fOldVersion, string sWorkDir, ref string[] arrTable, string sDelimiter, out string textDB);
		string ClearConfigTables(string sPw, string sMSDBPathName, string sConfigDBNameU, string sProjectName);
		/// <summary>
		/// arrRSCount is ref and every other result is out. Several outputs have matching inputs
		/// later on: bNeedToAddMIDToCRJX in AddMissingCRJXRecordsPostImport, sRTOModelName and the
		/// name-value tuples in UpdateModelsForFieldsMigratedFromSetup, and bCurVerMigrationOn and
		/// iBuildNumberInDump in GetAvailableFieldsForTables.
		/// </summary>
		string PutWholeDump(string sPw, string sWorkDir, string[] arrTable, string textDB, string sDelimiter, string sVer, string sCultureOfDataSource, out string[] arrFlds, ref int[] arrRSCount, out string sRTOModelName, out List<Tuple<string, string>> lstFieldNameValueFromSetupToModels, out bool bCurVerMigrationOn, out bool bNeedToAddMIDToCRJX, out bool bNeedToSplitSigTIDs, out int iBuildNumberInDump);
		/// <summary>
		/// Takes arrTable and arrRSCount as plain arrays of the same types that PutWholeDump fills.
		/// bIsTextTable is passed in, as in Files2TextTables.
		/// </summary>
		string ConfirmRSCountsByDataFilePathName(string sMSDBPathName, string sConfigDBNameU, string sVer, string sPw, string[] arrTable, int[] arrRSCount, bool bIsTextTable);
		string ChangeAndConfirm(string sPw, string sMSDBPathName, string sConfigDBNameU, string sSQLChange, string sSQLConfirm, int nCountTarget);
		string CountRs(string sPw, string sMSDBPathName, string sConfigDBNameU, string sSQL, out int nCount);
		string ExecuteCommandsEx(string sPw, string sMSDBPathName, string sConfigDBNameU, string[] arrCommand, int iStart, int iStop);
		string UpdateTIDMIDForCondDisp(string sPw, string sMSDBPathName, string sConfigDBNameU, string sTableName, bool bForTag);
		string CommitCliRS(string sPw, string sMSDBPathName, string sConfigDBNameU, string sSQL, ref DataTable rs);
		string TagValsTable2File(string sDBFilePathName, string sDesFolder, out string sFilecontent);
		/// <summary>
		/// Returns thirteen out string arrays, each named after a table.
		/// GetAvailableFieldsForATable is the single-table form, with one out array.
		/// </summary>
		string GetAvailableFieldsForTables(string sProjectName, string sPw, float fVer, bool bCurVerMigration, int iBuildNumberInOldDB, string sMSDBPathName, string sTempDBNameU, out string[] arrFieldSetup, out string[] arrFieldModels, out string[] arrFieldTags, out string[] arrFieldVariables, out string[] arrFieldUnitsTypes, out string[] arrFieldUnits, out string[] arrFieldDCRuns, out string[] arrFieldCaseScripts, out string[] arrFieldReadSupScripts, out string[] arrFieldJournals, out string[] arrFieldXFiles, out string[] arrFieldBadDataSlices, out string[] arrFieldBadDataSliceTags);
		string TagValsFile2Table(string sProjectName, string sWorkDir, string sFilecontent, string sRunTimeInfoDBPathName);
		/// <summary>
		/// Each of the four CreateTempProject methods outputs sTempProjectFolderName and
		/// sTempProjectName. The folder name is an input to
		/// CreatePermanentPlantDataFolderFromTempPlantDataFolder,
		/// UpdateAOLProjectFromTempPlantDataFolder and
		/// UpdatePermanentPlantDataFolderFromTempPlantDataFolder.
		/// </summary>
		string CreateTempProjectFromScratch(string sCaseWorkingDir, string sTempCaseFileNameWOExt, string sModelName, AOLAppTypeEnum iAppType, APlusRunType iAPlusRunType, out string sTempProjectFolderName, out string sProjectLocation, out string sTempProjectName);
		string CreateTempProjectFromRecoveryFolder(string sTempProjectFolderForRecovery, string sTempProjectNameForRecovery, string sCaseWorkingDir, string sTempCaseFileNameWOExt, AOLAppTypeEnum iAppType, out string sMappedModelName, out string sTempProjectFolderName, out string sTempProjectName);
		string CreateTempProjectFromAOLProject(AOLAppTypeEnum iAppType, string sAOLProjectTopDir, string sAOLWorkDir, string sTempCaseFileNameWOExt, out string sTempProjectFolderName, out string sTempProjectName);
		string CreateTempProjectFromPlantDataFolder(AOLAppTypeEnum iAppType, string sProjectLocation, string sCaseWorkingDir, string sTempCaseFileNameWOExt, string sForlderForMigratedDBFiles, out string sTempProjectFolderName, out string sTempProjectName);
		string CreatePermanentPlantDataFolderFromTempPlantDataFolder(string sCaseWorkingDir, string sNewCaseFileRootDir, string sModelName, string sTempProjectFolderName, out string sProjectLocation);
		string UpdateAOLProjectFromTempPlantDataFolder(string sAOLWorkDir, string sTempProjectFolderName, string sAOLProjectTopDir);
		string UpdatePermanentPlantDataFolderFromTempPlantDataFolder(string sCaseWorkingDir, string sTempProjectFolderName, string sProjectLocation);
		string GetDefaultProjectName(string sProjectNamePrefix, out string sDefaultName);
		/// <summary>
		/// Same as the other overload, plus the bAlwaysAddSuffix flag.
		/// </summary>
		string GetDefaultProjectName(string sProjectNamePrefix, bool bAlwaysAddSuffix, out string sDefaultName);
		/// <summary>
		/// These three checks share the out values bProtected, sClients, bDataServerIsRunning and
		/// bEngineIsRunning, the same four that IAOLProject.GetProjectStatus returns. The
		/// by-top-dir form also returns the project name, and CheckPlantDataFolder adds folder,
		/// configuration-database and project-OK flags.
		/// </summary>
		string CheckOnlineProject(string sProjectName, out bool bProtected, out string sClients, out bool bDataServerIsRunning, out bool bEngineIsRunning);
		string CheckOnlineProjectByTopDir(string sProjectTopDir, out string sProjectName, out bool bProtected, out string sClients, out bool bDataServerIsRunning, out bool bEngineIsRunning);
		string CheckPlantDataFolder(string sProjectLocation, string sCaseWorkingDir, out bool bProjectFolderExist, out bool bConfigMDBExist, out bool bProjectOK, out string sProjectName, out bool bProtected, out string sClients, out bool bDataServerIsRunning, out bool bEngineIsRunning);

		string RebuildTextTables(string sCfgDBPathName, string sPw);
		string CreateACopyOfCfgDB(string sProjectName);
		string CopySSDRTConfigToEngRTConfig(string sProjectName);
		string FixResultsPlotsTable(string sCfgDBPathName, string sConfigDBNameU, string sPw);
		string GetAvailableFieldsForATable(string sProjectName, string sPw, string sDataFilePathName, string sConfigDBNameU, string sTableName, out string[] arrAvaiableFields);
		string FixPhysicalDisplayNameForHYSYSVariables(string sCfgDBPathName, string sConfigDBNameU, string sPw);
		string FixMissingSignalTags(string sCfgDBPathName, string sConfigDBNameU, string sPw);
		string PostImportFinalFixes(int iBuildNumber, float fVer, string sConfigMDBPathName, string sConfigDBNameU, string sPw);
		string CheckModelNameLengthPostImport(string sProjectName, string sConfigMDBPathName, string sPw, out string sMessage);
		string SetSaveModelAfterSuccRunFlagAfterProjectImport(string sDBFilePathName, string sConfigDBNameU, string sPw);
		string AddMissingCRJXRecordsPostImport(float fVer, bool bNeedToAddMIDToCRJX, string sDBFilePathName, string sConfigDBNameU, string sPw);
		string AddSigTIDMIDsRecordsPostImport(float fVer, int iBuildNumebr, string sDBFilePathName, string sConfigDBNameU, string sPw);
		string FixScheduleForRTOProjectPostImport(float fVer, int iBuildNumebr, string sDBFilePathName, string sConfigDBNameU, string sPw);
		string AddTwoFieldsToConditionedDataSetList(float fVer, int iBuildNumebr, string sProjectTopDir);
		string UpdateModelsForFieldsMigratedFromSetup(string sDBFilePathName, string sConfigDBNameU, string sPw, string sRTOModelName, List<Tuple<string, string>> lstFieldNameValueFromSetupToModels);
		string UpdateBuildNumber(string sDBFilePathName, string sConfigDBNameU, string sPw);
		/// <summary>
		/// Returns the registry culture name plus three lists of installed languages, each through
		/// an out parameter.
		/// </summary>
		string GetLocaleForServerMessagesInRegistryAndAOLInstalledLanguages(out string sThreeLetterNameServerCultureInRegistry, out List<string> lstName, out List<string> lstDisplayName, out List<string> lstThreeLetterWindowsLanguageName);
		CultureInfo ServerUICulture { get; }
		string GetUserProfileInfo(out string sUserProfileWithDirectorySeparator, out string sUserProfilePrefixWithDirectorySeparator, out string sUserAccount);
		string FixVariableType(bool bIsForPlantData, string sCfgDBPathName, string sConfigDBNameU, string sPw, float fVersion);
		/// <summary>
		/// This overload works on a configuration database, its name, a password and a version. The
		/// other overload needs only a project top directory.
		/// </summary>
		string CxsVarFullNameToAPEOVarFullName(string sCfgDBPathName, string sConfigDBNameU, string sPw, float fVersion);

		string CxsVarFullNameToAPEOVarFullName(string sProjectTopDir);
		string SetMisc(string sProjectName, string sConfigMDBPathName, string sMic);
		
		/// <summary>
		/// bDetachAfterward is chosen by the caller. DetachDBAfterConnectionClosureAndConfirm
		/// detaches by project name and database name.
		/// </summary>
		string CreateSqlDBFromExistingFiles(string m_ProjectName, string sDataFilePathName, string sLogFilePathName, bool bDetachAfterward);
		string Files2TextTables(string sMSDBPathName, string sConfigDBNameU, string sWorkDirTop, string sVer, string sDelimiter, string sPw, ref string[] arrTable, ref string[] arrSchemaIni, ref string[] arrCommand, ref int[] arrRSCount, string sWorkingFolderName, bool bIsTextTable, Dictionary<string, List<string>> dicTableFieldsToLoad);
		string CreateTemporaryFolderForExport(string sProjectName, out string sExportFolder);
		/// <summary>
		/// bNeeded and iBuildNumber have the same types as the bCurVerMigration and
		/// iBuildNumberInOldDB inputs of GetAvailableFieldsForTables.
		/// </summary>
		string GetCurVerMigrationNeeds(bool bUseProjectForDBName, string sProjectName, string sConfigDataFilePathName, out bool bNeeded, out int iBuildNumber);
		string DetachDBAfterConnectionClosureAndConfirm(string sProjectName, string sDBName);

		string GetMIDByModelName(string sProjectName, string strConfigDB, string sPw, string sModelName, out int iMID);
		/// <summary>
		/// Returns four dictionaries. dicAOLTagnameUTID is also produced by RetrieveTagInfo and is
		/// consumed by MergeSetupModelsRSs and MergeCRJXandSigTIDMIDsRSs.
		/// </summary>
		string CollectProjectSigTagInfo(string sConfigMDBPathName, string sPw, out Dictionary<string, Tuple<string, short, string, string>> dicTagNameUTagTypeDeviceDS, out Dictionary<string, Tuple<string, bool>> dicPWSigNameTagNameU, out Dictionary<string, Dictionary<string, Tuple<string, bool>>> dicMWModelNameUSigNameTagNameU, out Dictionary<string, int> dicAOLTagnameUTID);
		string DeleteAModel(string sConfigMDBPathName, string sPw, string sModelName);
		string MergeCustomUOMRSs(string sConfigMDBPathName, string sPw, DataTable rsUnitsTypes, DataTable rsUnits);
		/// <summary>
		/// The out iMIDInAOL is the first input of MergeCRJXandSigTIDMIDsRSs, so this merge has to
		/// run before that one.
		/// </summary>
		string MergeSetupModelsRSs(string sConfigMDBPathName, string sPw, Dictionary<string, int> dicAOLTagnameUTID, Dictionary<int, string> dicPDReferredTIDTagnameU, DataTable rsSetup, DataTable rsModels, out int iMIDInAOL);
		string RetrieveTagInfo(string sConfigMDBPathName, string sPw, out Dictionary<string, int> dicAOLTagnameUTID);
		string MergeCRJXandSigTIDMIDsRSs(string sConfigMDBPathName, string sPw, int iMIDInAOL, Dictionary<string, int> dicAOLTagnameUTID, Dictionary<int, string> dicPDReferredTIDTagnameU, DataTable rsSigTIDMIDs, DataTable rsCaseScripts, DataTable rsReadSupScripts, DataTable rsJournals, DataTable rsXFiles);

		/// <summary>
		/// arrFld, arrFldToLoad and arrDTypeToLoad are ref, so the caller's arrays may be filled or
		/// replaced.
		/// </summary>
		string PutDump(string sWorkDirTop, string sClientFolderName, string sTableName, string sDelimiter, string sFielContent, string sVer, ref string[] arrFld, ref string[] arrFldToLoad, ref string[] arrDTypeToLoad);
		string GetRSCount(string sPw, string sMSDBPathName, string sConfigDBNameU, string sSQL, out int nCount);
		string UpdateVVPair(string sMSDBPathName, string sConfigDBNameU, string sPw);
		string VVPairCC(string sMSDBPathName, string sConfigDBNameU, string sPw, out string sReport);
		string GeneralFixbeforeExportingMDF(string sCfgDBPathName, string sTempDBNameU, string sPw);
		/// <summary>
		/// The out sTempDBNameU feeds GeneralFixbeforeExportingMDF and CloseAndDetachTempCN, so
		/// this call comes first.
		/// </summary>
		string CreateTempCN(string sDataFilePathName, out string sTempDBNameU);
		/// <summary>
		/// sTempDBNameU is ref, so closing may change the caller's variable.
		/// </summary>
		string CloseAndDetachTempCN(ref string sTempDBNameU);
		/// <summary>
		/// Compares a model file against a PID supplied by the caller, and reports the outcome in
		/// bMatches.
		/// </summary>
		string MatchModelProcessInfo(string sModelFilePathName, int iPIDIn, out bool bMatches);

		//AU start
		string CreateAULocalDBInstanace();
		string CreateSqlDBFromExistingFilesForAU(string sDataFilePathName);
		/// <summary>
		/// Same as the one-path overload, plus an explicit log file path.
		/// </summary>
		string CreateSqlDBFromExistingFilesForAU(string sDataFilePathName, string sLogFilePathName);
		string DetachDBAfterConnectionClosureForAU(string sDBName);
		/// <summary>
		/// Takes a database name instead of a file path, as DetachDBAfterConnectionClosureForAU
		/// does.
		/// </summary>
		string CreateSqlDBFromExistingFilesViaAUDBName(string sDBName);
		//AU end
	}
}
