/*
 * Declares the contract a configuration service object offers its clients: project identity
 * properties, a session opened by StartConfig and closed by EndConfig, and a long run of
 * operations over tables, tags, variables, models, files, data-conditioning runs, snapshots and
 * raw tag data. Most members return a string and pass further results back through ref and out
 * parameters, often DataTable results together with timestamp arrays. Several members take a
 * callback agent by ref, and SendCfgObjToSvc takes an IAOLConfig itself by ref, so objects of
 * these interface types are handed in both directions. Every behaviour comes from the implementing
 * class; the interface fixes only names, parameter order and parameter direction.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace WelraRel
{
    /// <summary>
    /// This is the interface that remotable config service object should implment.
    /// </summary>
    public interface IAOLConfig
    {
        /// <summary>
        /// ProjectName can be read and set. ProjectNameModified, two lines down, has only a getter,
        /// so no caller holding an IAOLConfig can assign it directly.
        /// </summary>
        string ProjectName { get; set; }
        /// <summary>
        /// ProjectPath has a setter and no getter. Code typed as IAOLConfig can assign the path but
        /// cannot read it back, so a caller that needs the value later must keep its own copy.
        /// ProjectPassword below works the same way.
        /// </summary>
        string ProjectPath { set; }
        string ProjectNameModified { get; }
        /// <summary>
        /// NumberOfClients is read-only through this interface; callers cannot adjust the count
        /// themselves.
        /// </summary>
        int NumberOfClients { get; }
        string CurrentOwner { get; set; }
        string ProjectPassword { set; }
        /// <summary>
        /// HostName and ProjectTopDir are read-only. The two file members named after the project
        /// top directory take only a name, not a full path.
        /// </summary>
        string HostName { get; }
        string ProjectTopDir { get; }

        /// <summary>
        /// StartConfig hands the caller its client ID only through the out parameter sClientID.
        /// EndConfig takes that same string, so a caller must keep the ID it got here to close its
        /// session.
        /// </summary>
        string StartConfig(
            string sDomainName,
            string sUserID,
            string sPCName,
            out string sClientID,
            AOLClientForConfig oRemoteClientObj,
            bool bCheckout);
        /// <summary>
        /// EndConfig returns void, so the caller receives no result or status string from closing a
        /// session.
        /// </summary>
        void EndConfig(string sClientID);


        /// <summary>
        /// xObj is passed by ref, so the implementation may replace the caller's callback
        /// reference, not just call it. The two out lists are assigned by any C# implementation
        /// before a normal return. sNames and sTypes carry the same names as the out pair of
        /// GetOfflineContent.
        /// </summary>
        string OffToOn(
            string ClientFolderName,
            bool bDoCopy,
            bool CheckDanglingVar,
            string sNames,
            string sTypes,
            bool bGenBoth,
            int iMID,
            bool bGenVarList,
            int iMaxNumberOfNodesPerBatch,
            int iWaitTime,
            bool bHasHEOSubflowsheetFromUserInput,
            ref ICallBackAgent xObj,
            out List<string> lstPathToAIBlock,
            out List<string> lstAIBlockCfgXML);

        /// <summary>
        /// The report comes back only through the out string sRpt. The returned string is a
        /// separate channel.
        /// </summary>
        string ChkDanglingVarRef(
                        string sClientFolderName,
                        bool DoCopy,
                        out string sRpt);

        /// <summary>
        /// Because the counter and the three lists are ref, the caller must pass assigned
        /// variables. The implementation may add to those lists or replace them outright, and may
        /// change iNumberOfTopHEOSubflowsheets.
        /// </summary>
        string UpdateModelsTableDuringOff2On(
            string sModelName,
            ModelTypeEnum iModelType,
            string sObjectList,
            bool bIsDynamicCase,
            bool bHasRefSYSReactorForCalibration,
            ref int iNumberOfTopHEOSubflowsheets,
            ref List<string> lstTopHEOSubflowsheet,
            ref List<string> lstHEOVarPrefix,
            ref List<int> lstPreviousXID);       

        /// <summary>
        /// Unlike the ref lists of UpdateModelsTableDuringOff2On, this list is passed by value, so
        /// the caller's variable still refers to the same list object after the call.
        /// </summary>
        string UpdatePathToAIBlockCfgXMLInModelsTable(
            string sModelName,
            ModelTypeEnum iModelType,
            List<string> lstPathToAIBlockCfgXML);
                
        /// <summary>
        /// SvrValidate returns a short rather than a string. Description, Units, Value, CValue and
        /// Qual are all ref, so each carries a value in and may carry a different one back.
        /// </summary>
        short SvrValidate(
            string sTagName,
            short iDataType,
            string sCIMIODevice,
            string sCIMIOSource,
            string sCIMIOUnit,
            string sCIMIOFormat,
            ref string Description,
            ref string Units,
            ref float Value,
            ref string CValue,
            ref short Qual);

        /// <summary>
        /// The first six parameters match SvrValidate in type and order. A call moves to this form
        /// by inserting iValidationOption after the format argument and appending a ref sMisc.
        /// </summary>
        short SvrValidateEx(
            string sTagName,
            short iDataType,
            string sCIMIODevice,
            string sCIMIOSource,
            string CIMIOUnit,
            string CIMIOFormat,
            short iValidationOption,
            ref string Description,
            ref string Units,
            ref float Value,
            ref string CValue,
            ref short Qual,
            ref string sMisc);

        /// <summary>
        /// Two result channels exist here: the returned string and the ref short iRet.
        /// fPDBackupUsedForReading and bUseDSForOnline are plain inputs.
        /// </summary>
        string GetDCSValue(
            string sTagName,
            short iDataType,
            string sCIMIODevice,
            string sCIMIOSource,
            string CIMIOUnit,
            string CIMIOFormat,
            string sDataSource,
            bool bUseDSForOnline,
            float fPDBackupUsedForReading,
            ref float Value,
            ref string CValue,
            ref short Qual,
            ref short iRet,
            ref string sMisc);

        /// <summary>
        /// Both the file name and the file content are ref, so the caller may pass a suggested name
        /// and get a different one back.
        /// </summary>
        string GenDBRpt(
            short iRptType,
            string sDeviceOrSuf,
            ref string sFName,
            ref string sFileContent);

        /// <summary>
        /// The existence answer comes through the out bool, separate from the returned string.
        /// </summary>
        string VarMDBExists(
            int iMID,
            out bool bVarMDBExists);

        /// <summary>
        /// The content goes in and the chosen file name comes back only through sRTInfoFName.
        /// </summary>
        string SaveRTInfo(
            string sRTInfoContent,
            out string sRTInfoFName);

        /// <summary>
        /// DeviceInfo is a two-dimensional string array passed by ref, so the implementation can
        /// hand back an array with different dimensions than the one passed in. dTime is also ref.
        /// </summary>
        string GetAllCIMIODevice(
            ref double dTime,
            ref string[,] DeviceInfo);

        /// <summary>
        /// The data source names come back as an out array, and sADSAIfo is ref beside it.
        /// </summary>
        string GetAllADSADataSources(
            ref string sADSAIfo,
            out string[] arrDataSources);

        /// <summary>
        /// iValidationStatus is ref, so the caller must supply an assigned int, which may be
        /// overwritten.
        /// </summary>
        string ValidateATagFromDataSource(
            string sTagName,
            string sDataSource,
            ref string sDescription,
            ref string sUnit,
            ref string sADSAInfo,
            ref int iValidationStatus);

        /// <summary>
        /// Units, value and XID all come back through ref parameters for the variable chosen by
        /// iMID and ID.
        /// </summary>
        string GetVarPropsFromVarList(
            int iMID,
            int ID,
            ref string sUnits,
            ref string sValue,
            ref int XID);

        /// <summary>
        /// StillALife takes nothing and returns nothing; its only effect is whatever the
        /// implementation does on being called.
        /// </summary>
        void StillALife();

        /// <summary>
        /// Both model-time getters take just a model ID and return the time as a string, not a
        /// DateTime.
        /// </summary>
        string GetOffLineModelTime(int iMID);

        string GetVarTreeTime(
            int iMID);

        /// <summary>
        /// UnlockAP has no parameters and returns void, so callers cannot see whether it succeeded.
        /// </summary>
        void UnlockAP();

        /// <summary>
        /// GetRSCount returns the count directly and reports text through ref sErr. CountRs,
        /// further down, does the reverse: it returns a string and gives the count through an out
        /// int.
        /// </summary>
        int GetRSCount(
            string sPw,
            string sSQL,
            ref string sErr);

        /// <summary>
        /// TimeStamp here is a single ref double, unlike the timestamp arrays most table getters
        /// take. Both DataTables are out.
        /// </summary>
        string GetAllUnits(
            string sPw,
            bool bHasOrder,
            string sSQL,
            out DataTable rs,
            out DataTable rsUnits,
            ref double TimeStamp);

        /// <summary>
        /// lstFieldName is an input list; the tag text comes back as the out string txtTags beside
        /// the units table.
        /// </summary>
        string GetRSForATagsView(
            string sPw,
            int iFirstUOMIndex,
            bool bHasOrder,
            List<string> lstFieldName,
            ref double[] arrTimeStamp,
            short iOrder,
            out string txtTags,
            ref double dUnitsTimeStamp,
            out DataTable rsUnits,
            string sClientFolder);

        /// <summary>
        /// This shape (sPw, bHasOrder, ref double[] TimeStamp, short iOrder, out DataTable) recurs
        /// in GetCimIO, GetFormula, GetSSD, GetInit, GetAverage, GetTTLinks and others. Because
        /// TimeStamp is ref, the caller must pass an assigned array variable, and null counts as
        /// assigned.
        /// </summary>
        string GetTagDef(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsTags,
            ref double UnitsTimeStamp,
            out DataTable rsUnits);

        string GetTagAveragePeriodCheckFrozen(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsTags);

        string GetAllTagsSM(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rs);

        /// <summary>
        /// sSQL goes in and the rows come back as an out DataTable, replacing whatever the caller's
        /// variable held.
        /// </summary>
        string GetCliRS(
            string sPw,
            string sSQL,
            out DataTable rs);

        /// <summary>
        /// The unit row, column and offset all come back through out parameters.
        /// </summary>
        string GetUnitsInfoByName(
            string sPw,
            string sUnitsName,
            out int lUnitRow,
            out int lUnitCol,
            out double Offset);

        /// <summary>
        /// rs is ref, so the caller's DataTable variable may refer to a different table after the
        /// call.
        /// </summary>
        string CommitCliRS(
            string sPw,
            string sSQL,
            ref DataTable rs);

        string GetCimIO(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsTags);

        string GetFormula(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsTags);

        string GetSSD(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsTags);

        string GetInit(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsTags);

        string GetAverage(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsTags);

        /// <summary>
        /// GetValid adds the units pair (ref UnitsTimeStamp, out rsUnits) to the common tag getter
        /// shape, as GetTagDef and GetManual do.
        /// </summary>
        string GetValid(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsTags,
            ref double UnitsTimeStamp,
            out DataTable rsUnits);

        string GetTTLinks(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsTags);

        string GetManual(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsTags,
            ref double UnitsTimeStamp,
            out DataTable rsUnits);

        /// <summary>
        /// DeleteModelVarDB and ClearHist are keyed by model ID alone and, unlike most table
        /// members, take no sPw.
        /// </summary>
        string DeleteModelVarDB(int iMID);

        string ClearHist(int iMID);

        string GetXFilesInOnDir(
            int iMID,
            out string sXFiles);

        /// <summary>
        /// MaxValDiff is an int input. Both difference texts are ref, so they go in and may come
        /// back changed.
        /// </summary>
        string GetXDiff(
            string inXFName,
            string outXFName,
            bool bGenFile,
            string dffFName,
            int iMID,
            int MaxValDiff,
            ref string SpecDiffs,
            ref string ValDiffs);

        /// <summary>
        /// dTime is a single ref double, like the units timestamp in GetAllUnits.
        /// </summary>
        string GetCustomUnits(
            string sPw,
            out DataTable rsUnits,
            ref double dTime);

        string GetTagList(
            string sPw,
            out DataTable rsTags,
            ref double[] TimeStamp);

        string GetUnitsByType(
            string sPw,
            bool bHasOrder,
            string sSQL,
            out DataTable rs,
            out DataTable rsUnits,
            ref double TimeStamp);

        /// <summary>
        /// CommitChange takes one short index and a ref timestamp. CommitChanges below takes an
        /// array of indexes and no timestamp at all.
        /// </summary>
        string CommitChange(
            string sPw,
            short iIndex,
            string sCommand,
            ref double TimeStamp);

        string CommitChanges(
            string sPw,
            string sSQL,
            short[] arrIndex);

        /// <summary>
        /// GetModelList and GetVarList share the shape sPw, out DataTable, ref double[] TimeStamp,
        /// with the table placed before the timestamps.
        /// </summary>
        string GetModelList(
            string sPw,
            out DataTable rs,
            ref double[] TimeStamp);

        string GetModelSelector(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rs);

        string GetVarList(
            string sPw,
            out DataTable rs,
            ref double[] TimeStamp);

        /// <summary>
        /// One call yields four tables (variables text aside) and three timestamp arrays. TagTS and
        /// ModelTS pair with rsTags and rsModels the same way TimeStamp pairs with the main
        /// results.
        /// </summary>
        string GetRSForAVariablesView(
            string sPw,
            int FirstUOMIndex,
            bool HasTagReference,
            bool HasOrder,
            short iOrder,
            List<string> lstFieldName,
            ref double[] TimeStamp,
            out string sVariableTexts,
            ref double UnitsTimeStamp,
            out DataTable rsUnits,
            ref double[] TagTS,
            out DataTable rsTags,
            ref double[] ModelTS,
            out DataTable rsModels,
            string sClientFolder);

        /// <summary>
        /// In the GetVarG family, iOrder comes before TimeStamp, the reverse of the tag getters.
        /// Swapped positional arguments fail to compile because a short and a ref double[] do not
        /// convert to each other.
        /// </summary>
        string GetVarGSpec(
            string sPw,
            bool bHasOrder,
            short iOrder,
            ref double[] TimeStamp,
            out DataTable rs,
            ref double UnitsTimeStamp,
            out DataTable rsUnits,
            ref double[] TagTS,
            out DataTable rsTags,
            ref double[] ModelTS,
            out DataTable rsModels);

        /// <summary>
        /// GetVarGBackUp is the one variable getter in this family without the TagTS and rsTags
        /// pair.
        /// </summary>
        string GetVarGBackUp(
            string sPw,
            bool bHasOrder,
            short iOrder,
            ref double[] TimeStamp,
            out DataTable rs,
            ref double UnitsTimeStamp,
            out DataTable rsUnits,
            ref double[] ModelTS,
            out DataTable rsModels);

        string GetVarGBounds(
            string sPw,
            bool bHasOrder,
            short iOrder,
            ref double[] TimeStamp,
            out DataTable rs,
            ref double UnitsTimeStamp,
            out DataTable rsUnits,
            ref double[] TagTS,
            out DataTable rsTags,
            ref double[] ModelTS,
            out DataTable rsModels);

        string GetVarGOptIn(
            string sPw,
            bool bHasOrder,
            short iOrder,
            ref double[] TimeStamp,
            out DataTable rs,
            ref double UnitsTimeStamp,
            out DataTable rsUnits,
            ref double[] TagTS,
            out DataTable rsTags,
            ref double[] ModelTS,
            out DataTable rsModels);

        string GetVarGOptOut(
            string sPw,
            bool bHasOrder,
            short iOrder,
            ref double[] TimeStamp,
            out DataTable rs,
            ref double UnitsTimeStamp,
            out DataTable rsUnits,
            ref double[] TagTS,
            out DataTable rsTags,
            ref double[] ModelTS,
            out DataTable rsModels);

        string GetVarGMisc(
            string sPw,
            bool bHasOrder,
            short iOrder,
            ref double[] TimeStamp,
            out DataTable rs,
            ref double UnitsTimeStamp,
            out DataTable rsUnits,
            ref double[] TagTS,
            out DataTable rsTags,
            ref double[] ModelTS,
            out DataTable rsModels);

        string GetInSimulatorVarDef(
            string sPw,
            bool bHasOrder,
            short iOrder,
            ref double[] TimeStamp,
            out DataTable rs,
            ref double UnitsTimeStamp,
            out DataTable rsUnits,
            ref double[] TagTS,
            out DataTable rsTags,
            ref double[] ModelTS,
            out DataTable rsModels);

        string GetVarGDMCPSPEC(
            string sPw,
            bool bHasOrder,
            short iOrder,
            ref double[] TimeStamp,
            out DataTable rs,
            ref double UnitsTimeStamp,
            out DataTable rsUnits,
            ref double[] TagTS,
            out DataTable rsTags,
            ref double[] ModelTS,
            out DataTable rsModels);

        /// <summary>
        /// GetVTLinks and GetTVMapSum drop the units pair but keep both tag and model tables.
        /// </summary>
        string GetVTLinks(
            string sPw,
            bool bHasOrder,
            short iOrder,
            ref double[] TimeStamp,
            out DataTable rs,
            ref double[] TagTS,
            out DataTable rsTags,
            ref double[] ModelTS,
            out DataTable rsModels);

        string GetTVMapSum(
            string sPw,
            bool bHasOrder,
            short iOrder,
            ref double[] TimeStamp,
            out DataTable rs,
            ref double[] TagTS,
            out DataTable rsTags,
            ref double[] ModelTS,
            out DataTable rsModels);

        /// <summary>
        /// Changed is a ref bool array passed alongside the timestamp array, so both can be read
        /// and replaced.
        /// </summary>
        string GetSetup(
            string sPw,
            ref bool[] Changed,
            ref double[] TimeStamp,
            out DataTable rs);

        /// <summary>
        /// The field names and indexes go in by value; only the changed flags and timestamps are
        /// ref.
        /// </summary>
        string GetSetupForPlantData(
            string sPw,
            string[] arrFieldName,
            short[] arrIndex,
            ref bool[] arrChanged,
            ref double[] arrTimeStamp,
            out DataTable rs);

        /// <summary>
        /// rs is ref rather than out here, so the caller must pass an assigned variable, which may
        /// be null, and may get a different table back.
        /// </summary>
        string GetTable(
            string sPw,
            int Table_ID,
            ref bool[] arrChanged,
            ref double[] TimeStamp,
            ref DataTable rs);

        /// <summary>
        /// The tables, their timestamps and the per-table error texts are three parallel ref
        /// arrays.
        /// </summary>
        string GetWholeTables(
            string sPw,
            ref DataTable[] rs,
            ref double[] TimeStamp,
            ref string[] sErr);

        /// <summary>
        /// sOrderFld names the ordering field, and a single ref double replaces the timestamp
        /// array.
        /// </summary>
        string GetWholeTable(
            string sPw,
            string sTableName,
            short iIndex,
            string sOrderFld,
            out DataTable rs,
            ref double TimeStamp);

        string AddNewTags(
            string sPw,
            string sSchemaIni,
            string NewTags);

        /// <summary>
        /// ExecuteCommandsEx takes the same array plus iStart and iStop bounds over it.
        /// </summary>
        string ExecuteCommands(
            string sPw,
            string[] arrCommand);

        string ExecuteCommandsEx(string sPw, string[] arrCommand, int iStart, int iStop);

        string CountRs(string sPw, string sSQL, out int nRsCount);

        /// <summary>
        /// ExecuteNonQuery takes one SQL string and returns only a string.
        /// </summary>
        string ExecuteNonQuery(
            string sPw,
            string sSQL);

        /// <summary>
        /// Both iIndex and TimeStamp are ref arrays, and bSetTS is a plain flag passed alongside
        /// them.
        /// </summary>
        string ExecuteCommand(
            string sPw,
            string sCommand,
            bool bSetTS,
            ref short[] iIndex,
            ref double[] TimeStamp);

        /// <summary>
        /// The command array itself is ref, so the implementation can replace the caller's array.
        /// </summary>
        string ExecuteCmdsWithTS(
            string sPw,
            ref string[] arrCommand,
            ref short[] iIndex);

        /// <summary>
        /// RenameTags, GetTagRefs and DeleteTags share the table name, table content, schema and
        /// client folder parameters. They differ in their trailing counts and in whether a
        /// DataTable comes back.
        /// </summary>
        string RenameTags(
            string sPw,
            ref string[] arrCommand,
            string sTableName,
            string sTableContent,
            string sSchemaIni,
            string sClientFolderName,
            int nItem);

        string GetTagRefs(
            string sPw,
            string[] arrCommand,
            string sTableName,
            string sTableContent,
            string sSchemaIni,
            string sClientFolderName,
            out DataTable rs,
            int nTags);

        string DeleteTags(
            string sPw,
            string sTableName,
            string sTableContent,
            string sSchemaIni,
            string sClientFolderName,
            int nTags,
            int nTagsDel);

        /// <summary>
        /// sFileContentHeader is passed in with the table name, schema and command.
        /// </summary>
        string Table2TxtFile(
            string sPw,
            string sTableName,
            string sSchemaIni,
            string sCommand,
            string sClientFolderName,
            string sFileContentHeader);

        /// <summary>
        /// arrTable is ref, so the list of table names may be replaced. The whole dump comes back
        /// as one out string split by sDelimiter.
        /// </summary>
        string GetWholeDump(
            string sPw,
            string sClientFolderName,
            ref string[] arrTable,
            string sDelimiter,
            out string textDB);

        /// <summary>
        /// GetDump is the single-table form and returns its text through textTable.
        /// </summary>
        string GetDump(
            string sPw,
            string sClientFolderName,
            string sTableName,
            string sDelimiter,
            out string textTable);

        /// <summary>
        /// Several outs share names with later parameters: sRTOModelName and
        /// lstFieldNameValueFromSetupToModels with UpdateModelsForFieldsMigratedFromSetup, and
        /// bNeedToAddMIDToCRJX with AddMissingCRJXRecordsPostImport. That lets the results be
        /// passed straight on.
        /// </summary>
        string PutWholeDump(
            string sPw,
            string sClientFolderName,
            ref string[] arrTable,
            string textDB,
            string sDelimiter,
            string sVer,
            string sCultureOfDataSource,
            out string[] arrFlds,
            ref int[] arrRSCount,
            out string sRTOModelName,
            out List<Tuple<string, string>> lstFieldNameValueFromSetupToModels,
            out bool bCurVerMigrationOn,
            out bool bNeedToAddMIDToCRJX,
            out bool bNeedToSplitSigTIDs,
            out int iBuildNumberInDump);

        /// <summary>
        /// The three field arrays are ref, so the caller must supply assigned arrays, and the
        /// implementation may replace them.
        /// </summary>
        string PutDump(
            string sPw,
            string sWorkDirTop,
            string sClientFolderName,
            string sTableName,
            string sDelimiter,
            string sFileContent,
            string sVer,
            ref string[] arrFld,
            ref string[] arrFldToLoad,
            ref string[] arrDTypeToLoad);

        string FixPhysicalDisplayNameForTags(
            string sPw,
            string sNameForDimensionless);


        /// <summary>
        /// The null default for dicTableFieldsToLoad applies when a call goes through an IAOLConfig
        /// reference. A call through the implementing class type uses that class's own default
        /// instead.
        /// </summary>
        string Files2TextTables(
            string sVer,
            string sDelimiter,
            string sPw,
            ref string[] arrTable,
            ref string[] arrSchemaIni,
            ref string[] arrCommand,
            ref int[] arrRSCount,
            string sClientFolderName,
            bool bIsTextTable,
            Dictionary<string, List<string>> dicTableFieldsToLoad = null);


        /// <summary>
        /// It takes the same version, table and count arrays as Files2TextTables, but here they are
        /// passed by value.
        /// </summary>
        string ConfirmRSCount(
            string sVer,
            string sPw,
            string[] arrTable,
            int[] arrRSCount,
            bool bIsTextTable);

        /// <summary>
        /// The two out strings use the names sNames and sTypes, as OffToOn's inputs do.
        /// </summary>
        string GetOfflineContent(
          int iMID,
          out string sNames,
          out string sTypes);

        string GetCliRsFromVarDB(
            int iMID,
            string sSQL,
            out DataTable rs);

        /// <summary>
        /// VarDBTime, numBlock and numVar are ref, and the existence flag is out.
        /// </summary>
        string GetVDBInfo(
            int iMID,
            ref DateTime VarDBTime,
            out bool bVarDBExist,
            ref int numBlock,
            ref int numVar);

        string CC(
            string sClientFolderName,
            short CID,
            bool DoFix,
            out int nFound,
            out string sRpt);


        /// <summary>
        /// sName is typed object, so any value can be passed, and a value type is boxed on the way
        /// in. The ID comes back through ref int lID.
        /// </summary>
        string GetIDByNameEx(
            string sTableName,
            string IDField,
            string NameField,
            object sName,
            string sOpr,
            bool bRotate,
            ref int lID);

        // for time stamps
        string TagValFromTextTable(
            string sPw,
            bool HasValue,
            bool HasValQual);
       
        /// <summary>
        /// Both outs are strings; the returned string is separate.
        /// </summary>
        string GetProcInfo(
            out string sConfig,
            out string sClients);
        
        /// <summary>
        /// This member returns bool rather than string and takes an explicit Encoding for reading
        /// the file.
        /// </summary>
        bool GetFileContentWithEncoding(
            string sPathName,
            System.Text.Encoding xEncoding,
            out string sFileContent);

        /// <summary>
        /// The get and put pair for the project top directory take only a file name.
        /// </summary>
        string GetFileContentFromProjectTopDir(
            string sName,
            out string FileContent);

        string PutFileContentToProjectTopDir(
            string sName,
            string sFileContent);


        /// <summary>
        /// The five out strings run in parallel, one entry per item in sDir.
        /// </summary>
        string GetFileInfoInProjFolder(
            string sDir,
            out string sNames,
            out string sSizes,
            out string sTypes,
            out string sDates,
            out string sFolderFlags);

        /// <summary>
        /// The file members for the project folder each take a single path and return only a
        /// string.
        /// </summary>
        string PutContentToProjFolder(
            string sPathName,
            string sFileContent);

        string DeleteAFileInProjFolder(
            string sPathName);

        string ClearAFileInProjFolder(
            string sPathName);

        string DeleteAFolder(
            string sPathName);

        /// <summary>
        /// strArrPath is a params array, so callers may list path parts as separate arguments or
        /// pass none.
        /// </summary>
        string PathAutoComplete(
            string sInitialPath,
            params string[] strArrPath);

        /// <summary>
        /// ClearConfig takes only a version string.
        /// </summary>
        string ClearConfig(string sVer);

        /// <summary>
        /// The date and size come back as strings, while GetFileDateTime below gives an out
        /// DateTime.
        /// </summary>
        string GetFileDataSizeInProjFolder(
            string sFPathName,
            out string sDate,
            out string sSize);

        string GetFileDateTime(
            string sFilePathName,
            out DateTime dt);

        /// <summary>
        /// sRpt is ref, so the caller passes a report variable that may be replaced.
        /// </summary>
        string TagValsTxt2Table(string sPw,
                                string sSchemaIni,
                                string sSQL,
                                int nRsCount,
                                string sClientFolderName,
                                ref string sRpt);

        /// <summary>
        /// One SQL string commits and another confirms, with nCountLeft passed alongside them.
        /// </summary>
        string ChangeAndConfirm(string sPw,
                                  string sSQLCommit,
                                  string sSQLConfirm,
                                  int nCountLeft);


        /// <summary>
        /// MoveFile takes separate directory and file-name parts. CopyFile takes full path names
        /// plus bOverride.
        /// </summary>
        string MoveFile(
            string sPw,
            string sSrcDir,
            string sDesDir,
            string sSrcFileName,
            string sDesFileName);

        string CopyFile(
            string sSrcFilePathName,
            string sDesFilePathName,
            bool bOverride);

        /// <summary>
        /// FolderExists and FileExists give their answer through an out bool beside the returned
        /// string.
        /// </summary>
        string FolderExists(
            string sPw,
            string sFolderName,
            out bool bExists);

        string CheckDir(
            string sFolderPathName);

        /// <summary>
        /// CreateFolder and CheckDir take a folder path; only CreateFolder also takes sPw.
        /// </summary>
        string CreateFolder(
            string sPw,
            string sFolderName);

        string FileExists(
            string sPw,
            string sPathName,
            out bool bExists);

        /// <summary>
        /// Both sXIDs and sFileContent are ref, so each goes in and may come back changed.
        /// </summary>
        string RpPrmInp(
            string sClientFolderName,
            ref string sXIDs,
            ref string sFileContent);

        // Forms related.
        string GetFormList(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsForms);

        /// <summary>
        /// Four plain strings go in: user, PC, application and message.
        /// </summary>
        string LogChange(
            string UserName, string PCName, string AppName, string sMsg);

        /// <summary>
        /// CurrentTime returns a DateTime, while GetServiceTime further down returns a double.
        /// </summary>
        DateTime CurrentTime();

        /// <summary>
        /// The two bool arrays are ref, so their lengths and contents may differ after the call.
        /// </summary>
        string GetAXVarData(
            string sPw,
            int iMID,
            int lVID,
            string sFoldersIn,
            ref bool[] arrXFileRequired,
            ref bool[] arrXFileExists,
            ref string sMisc,
            ref string sRes);
                
        /// <summary>
        /// lStartRow and lEndRow are ref, so the row range the caller asks for may come back
        /// adjusted.
        /// </summary>
        string GetXVarData(
            string sPw,
            string sClientFolderName,
            int iMID,
            string sFoldersIn,
            ref int lStartRow,
            ref int lEndRow,
            string sOrder,
            string sOrderDir,
            ref bool[] arrXFileRequired,
            ref bool[] arrXFileExists,
            ref string sMisc,
            ref string sRes);

        /// <summary>
        /// Three out dictionaries are keyed by model name. The first maps to a string and short
        /// pair, and the others map to lists matching the out lists of OffToOn.
        /// </summary>
        string OffToOnForAllModels(
                        string sClientFolderName,
                        bool DoCopy,
                        bool CheckDanglingVar,
                        short iVarListFlag,
                        ref ICallBackAgent xObj,
                        out Dictionary<string, Tuple<string, short>> dicModelNameUModelNameModelTypeMap,
                        out Dictionary<string, List<string>> dicModelNameUPathToAIBlockMap,
                        out Dictionary<string, List<string>> dicModelNameUAIBlockCfgXMLMap);

        /// <summary>
        /// Every parameter, including sPw, is ref, so any of them may be replaced.
        /// </summary>
        string GetRSArray(
            ref string sPw,
            ref string[] arrSQL,
            ref DataTable[] arrRs,
            ref string sIO);

        string ClearChangeLog();

        /// <summary>
        /// GetTIDByNameEx and GetVIDByNameEx share the filter, short selector, name, operator and
        /// ref int ID layout.
        /// </summary>
        string GetTIDByNameEx(
            string sFilter,
            short TagTypes,
            string sName,
            string sOpr,
            ref int lID);

        string GetVIDByNameEx(
            string sFilter,
            short MFilter,
            string sName,
            string sOpr,
            ref int lID);

        /// <summary>
        /// Both pair IDs come back through ref ints for the given lVID.
        /// </summary>
        string GetCtrlPair(
            int lVID,
            ref int lManipulatedPair,
            ref int lControlledPair);

        string GetParamPair(
            int lVID,
            ref int lParameterPair,
            ref int lPairedTo,
            ref int lSecMeas,
            ref int lAlternateTo);

        /// <summary>
        /// One call yields five tables, each with its own ref timestamp, and separate order
        /// settings for tags and variables.
        /// </summary>
        string GetDBRptRSs(
            short iRptType,
            string sPw,
            bool TagHasOrder,
            short iTagOrder,
            ref double[] TagTimeStamp,
            out DataTable rsTags,
            out DataTable rsModels,
            ref double[] ModelTimeStamp,
            bool VarHasOrder,
            short iVarOrder,
            ref double[] VarTimeStamp,
            out DataTable rsVars,
            ref double dTimeSig,
            out DataTable rsSig,
            ref double dTimeSection,
            out DataTable rsSection);

        /// <summary>
        /// bCanceled and the success and failure counters are ref, and xCallBackAgent is ref as in
        /// OffToOn.
        /// </summary>
        string ValidateTags(
            ref string sFileContent,
            ref int nSucceeded,
            ref int nFailed,
            ref string sMisc,
            ref ICallBackAgent xCallBackAgent,
            ref bool bCanceled);

        string ValidateTagsADSA(
           AOLAppTypeEnum xAppType,
            ref string sFileContent,
            ref ICallBackAgent xCallBackAgent,
            ref bool bCanceled);

        /// <summary>
        /// ExeAgent can be both read and replaced through the interface.
        /// </summary>
        IAOLExeAgent ExeAgent { get; set; }

        /// <summary>
        /// The port is a long, and oCfgObj is an IAOLConfig passed by ref, so the implementation
        /// may hand back a different config object.
        /// </summary>
        string SendCfgObjToSvc(
             long iTCPPort,
            ref IAOLConfig oCfgObj);

        /// <summary>
        /// GetConfigInfo returns object, so callers must cast the result to whatever the
        /// implementation puts there.
        /// </summary>
        object GetConfigInfo(
           string sPw,
           string sSQL);

        /// <summary>
        /// TheAOLProject is set-only, like ProjectPath.
        /// </summary>
        IAOLProject TheAOLProject { set; }

        string SetConfigDBChangeTimeStamp();

        string ToDotNetSize(
            string sPw);

        /// <summary>
        /// A class deriving from MarshalByRefObject already has a public InitializeLifetimeService
        /// that satisfies this member.
        /// </summary>
        object InitializeLifetimeService();

        string GetCIMIODeviceInDB(
             string sPwIn,
             out string sOut);

        string RenameCIMIODevice(
           string sPwIn,
           string sCurrentDeviceName,
           string sNewDeviceName);

        /// <summary>
        /// The variable list comes back as file content in an out string, not as a DataTable.
        /// </summary>
        string GetModelVariableList(
            string sPw,
             int iMID,
             string sPrefix,
             string sVNameFilter,
             AOLSpecEnum iSpecType,
             int iUnitRow,
             string sClientFolderName,
             out string sFileContent);

        /// <summary>
        /// Three tables and the object-node text come back through out parameters for the given
        /// model, model type and run type.
        /// </summary>
        string GetModelVariableInitialInfo(
            string sPw, 
            int iMID, 
            ModelTypeEnum iModelType,
            APlusRunType iAplusRunType,
            string sClientFolderName, 
            out DataTable rsSpecTypes, 
            out DataTable rsPhysicalTypes,
            out DataTable rsHierarchyBlocks,
            out string sFileContentObjectNodes);

        string GetObjectListFromModelVariableDB(
            string sPw, 
            int iMID, 
            ModelTypeEnum iModelType,
            APlusRunType iAplusRunType,
            string sClientFolderName,
            string sPreFix, 
            AOLObjectTypeEnum iObjectType, 
            string sObjectNameFilter,
            out string sFileContentObjectNodes);

        string GetAvailableObjectTypes(
            string sPw, 
            int iMID, 
            ModelTypeEnum iModelType,
            APlusRunType iAplusRunType,
            out List<int> lstObjectType);

        /// <summary>
        /// nAdded and nRedundant come back as outs, separate from the returned string.
        /// </summary>
        string AddVariables(
            string sPw,
            int iMID,
            short iVarType,
            int nTotalToAdd,
            string sSchemaIni,
            string sFileContentIn,
            string sClientFolderName,
            out int nAdded,
            out int nRedundant,
            out string sFileContentOut);

        /// <summary>
        /// Variable IDs are passed as strings in a list.
        /// </summary>
        string DeleteVariables(
            string sPw, 
            List<string>lstVID);

        /// <summary>
        /// DefaultJournals takes the model ID as a string, while ClearJournals and both read-script
        /// members take an int.
        /// </summary>
        string DefaultJournals(
            string sPw,
            string sMID);

        string ClearJournals(
            string sPw, 
            int iMID);

        string DefaultReadSupScripts(
            string sPw,
            int iMID);

        string ClearReadSupScripts(
            string sPw,
            int iMID);

        // Used after create a model using RTCommon template for AP/PE/HEO
        // or change the Units used in the model using Environment UOM Manager
        string UpdateUnitsByUnitsInModel(
            string sPw,
            string sSQLs);

        // Used  for CondDisp models
        string UpdateTIDMIDForCondDisp(
            string sPw,
            string sTableName,
            bool bForTag);

        // Used for Calb tool
        string UpdateVVPair(
            string sPw);

        // Used  for Calb tool
        string VVPairCC(
            string sPw,
            out string sReport);

        // Used  for AP model config tool
        string GetUniqueDcsImsUnits(
            string sPw,
            out List<string> lstUnits);

        /// <summary>
        /// nMatches comes back alongside each variable attribute, all through out parameters.
        /// </summary>
        string GetVariableInfo(string sPw,
                               string sModelName,
                               int iMID,
                               string sVarname,
                               out int nMatches,
                               out string sVarFullName,
                               out string sUnitsType,
                               out string sUnits,
                               out int iUnitRow,
                               out int iUnitCol,
                               out int iSpecType);

        /// <summary>
        /// The source form is given by both name and ID, and so is the new form.
        /// </summary>
        string CloneAForm(
            string sPw,
            string sFormName,
            int iFID,
            string sNewFormName,
            int iNewFID);

        string GetServerCulture(out string sServerCulture);

        /// <summary>
        /// The dynamic flag comes back through out bIsDynamic for the named model.
        /// </summary>
        string SetDynamicFlagForModel(
            string sModelName,
            out bool bIsDynamic);

        string ExcelDatasetsToTagValueFiles(
            string sExcelDatasetHeading,
            string sExcelDataRow);

        string SetHistorianTotagValueFiles(
            string tagDataInfo,
            string tagTimeValueInfo);

        /// <summary>
        /// Both timestamps come back as strings, not DateTime.
        /// </summary>
        string GetFirstLastTimeStamps(
            out string sFirstTimeStamp,
            out string sLastTimeStamp);

        string GetDataConditioningRunNames(
            out List<string> lstDCRName);

        string GetDCRunSummaries(
            out List<string> lstDCRSummary);

        string GetDCRunTagsByTimestamp(
            string sDCRName,
            string sTimestamp_DatasetName,
            out List<string> lstDCRTagsInfo);

        /// <summary>
        /// The result maps each tag name to a dictionary keyed by DateTime.
        /// </summary>
        string GetDCRunTagsInfo(
            string sDCRName,
            List<string> lstDCRTagsName,
            out Dictionary<string, Dictionary<DateTime, string>> dicDCRTagsInfo);

        /// <summary>
        /// The start and end times are doubles, while the tag inclusion map is keyed by int ID.
        /// </summary>
        string StartDataConditioningRun(
            string sDCRName,
            string sDCRunDefaultName,
            string sDescription,
            double dStartTime,
            double dEndTime,
            List<string> lstTagname,
            Dictionary<int, bool> dicTIDDirectlyIncluded,
            ref ICallBackAgent xCallBackAgent,
            System.Globalization.CultureInfo xClientUICultureInfo,
            out string sDCRunSummryFileContent);

        string StartODetectionSSampling(
            string sDCRName,
            ref ICallBackAgent xCallBackAgent,
            System.Globalization.CultureInfo xClientUICultureInfo);


        /// <summary>
        /// Five counts and a status dictionary come back through out parameters.
        /// </summary>
        string StartWhatIfODetectionSSampling(
            string sDCRName,
            bool bActiveOD,
            ref ICallBackAgent xCallBackAgent,
            System.Globalization.CultureInfo xClientUICultureInfo,
            out int nOutlier,
            out int nBorder,
            out int nCore,
            out int iNExcludedBySS,
            out int iNKeptBySS,
            out Dictionary<string, string> dicDataPointStatus);

        string UpdateInputsAfterRunningODSSWhatIf(
            string sDCRunName,
            int iStatusPos,
            Dictionary<string, string> dicSetupFieldValues,
            Dictionary<string, string> dicDCRunStatusODSS);

        string ExecuteRunSequences(
           List<string> lstSeqName,
           IAOLMessageBox xAOLMessageBox);

        /// <summary>
        /// Thirteen out strings come back. The first three match the version, delimiter and culture
        /// inputs of PutWholeDump.
        /// </summary>
        string GetDCRunInputs(
            string sDCRName,
            out string sVersion,
            out string sDelimiter,
            out string sCultureOfDataSource,
            out string sSetupContent,
            out string sTagsContent,
            out string sSectionsContent,
            out string sBadDataSlicesContent,
            out string sBadDataSliceTagsContent,
            out string sPatternsContent,
            out string sPatternTagsContent,
            out string sPatternMatchContent,
            out string sUnitsTypesContent,
            out string sUnitsContent);

        string DumpInputForModelRun(
            string sModelRunInputName,
            string sModelName,
            short iVarType);

        /// <summary>
        /// GetModelRunInputs has three overloads. One gives a single file content, one gives
        /// separate content strings, and one is the ordered-table getter shape further down.
        /// </summary>
        string GetModelRunInputs(
            string sModelRunName,
            out string sFileContent);

        string GetModelRunInputs(
            string sModelRunName,
            out string sVersion,
            out string sDelimiter,
            out string sCultureOfDataSource,
            out string sModelssContent,
            out string sVariablesContent,
            out string sUnitsTypesContent,
            out string sUnitsContent);

        string GetConditiondDatasetList(
            string sDCRName,
            out string sFileContent);


        string UpdateExistingDatasetNameList();

        string DatasetNameExists(
            string sDatasetName,
            out bool bExistsAlready);

        /// <summary>
        /// sNameOrTimestamp is a params array, so several names or timestamps can be passed at
        /// once.
        /// </summary>
        string DeleteDatasetByNameOrTimestamp(
            string sDCRName,
            params string[] sNameOrTimestamp);

        /// <summary>
        /// The out list comes first and both optional flags default to false.
        /// </summary>
        string GetCloseUnUsedDCRunsNamelist(out List<string> sDCRunNameslist, bool bIncludingSSAndGoodPerHour = false, bool bIncludingSSAndGoodPerDay = false);


        string CleanupDatasets(bool bIncludingSSAndGoodPerHour = false, bool bIncludingSSAndGoodPerDay = false);

        string GetPreRunSnapshotID(out List<int> snapshotIDLst);

        string CleanupSnapshots();

        string DeleteFilesInAFolder(string sName);

        string DeleteFileIfExists(string sFilePathName);

        /// <summary>
        /// GetResultSets, GetRunSequences, GetDCRuns, the table overload of GetModelRunInputs and
        /// GetSnapshots share the ordered-table getter shape.
        /// </summary>
        string GetResultSets(
            string sPw,
            bool HasOrder,
            ref double[] arrTimestamp,
            short iOrder,
            out DataTable rs);

        string GetRunSequences(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rs);

        string GetDCRuns(
             string sPw,
             bool bHasOrder,
             ref double[] TimeStamp,
             short iOrder,
             out DataTable rs);

        string GetModelRunInputs(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rs);

        string GetSnapshots(
            string sPw,
            bool bHasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rs);

        /// <summary>
        /// GetNextID returns the int directly, with no string result.
        /// </summary>
        int GetNextID(
            string sTableName,
            string sFieldName);


        /// <summary>
        /// The second overload also takes a result set name and a snapshot type.
        /// </summary>
        string GetDefaultVSnapshotName(
            out string sDefaultname);

        string GetDefaultVSnapshotName(
            string sResultsetName,
            SnapshotTypeEnum iSnapshotType,
            out string sDefaultname);

        string VSnapshotNameExists(
            string sName,
            out bool bExistsAlready);

        string PutSnapshotContent(
             string sSnapshotName,
             string sFilecontent);


        /// <summary>
        /// The three out lists sit before six bool filters, so the filters are positional and all
        /// must be supplied.
        /// </summary>
        string GetAvailableDatasets(
            List<string> lstDCRun,
            string sDatasetNameFilter,
            DateTime dtStartTime,
            DateTime dtEndTime,
            List<string> lstExistingDatasetU, // key:DCRunName:Timestamp
            out List<string> lstAvailableDataset,
            out List<string> lstTimestamp,
            out List<string> lstDCRunName,
            bool steadystate,
            bool notSteadystate,
            bool goodToRun,
            bool notGoodToRun,
            bool perHour,
            bool perDay);

        string SetModelResultsOutputValue(
            string sPathName,
            string sFileContent);

        string GetModelResultsOutputValue(
            string sPathName,
            out string sFileContent);

        /// <summary>
        /// The dictionary overload gives a time range per tag, and the params overload takes names
        /// only. A bare null matches both overloads, so such a call needs a cast.
        /// </summary>
        string DeleteTagRawDataTXT(
            Dictionary<string, Dictionary<DateTime, DateTime>> tagsWithTimeRange);

        string DeleteTagRawDataTXT(
            params string[] tagsName);

        string TagRawDataFileExist(
            string sFileName,
            out bool bHaveFile);

        string RenameADCRun(
            List<string> lstDCRunName,
            ref Dictionary<string, string> dicDSetInUseOldNameUNewName,
            string oldDCRName,
            string newDCRName);


        string GetVSnapshotContent(
            string snapshotName,
            out string fileContent);

        string GetAllSnapshotNames(
            out List<string> lstSnapNames);

        string RenameSnapshotFile(
            string sOldName,
            string sNewName);

        string DeleteDCRunFile(
            string sName);

        string DeleteSnapshotFile(
            string sName);

        string DeleteModelRunInputFile(
            string sName);

        string UpdateFileFirstLastTimeStamps();

        string DeleteFileFirstLastTimeStamps();

        string CleanupVariableMappingInfo(string[] TagID);

        double GetServiceTime();

        /// <summary>
        /// Each raw value is a char paired with a string, keyed by DateTime.
        /// </summary>
        string ReadTagRawData(
             string tagName,
             DateTime timestamp,
             int pieces,
             out Dictionary<DateTime, Tuple<Char, string>> rawDataValue);

        /// <summary>
        /// The result is keyed first by DateTime, then by tag name. The overload below adds lower
        /// and upper time limits.
        /// </summary>
        string ReadTagsRawData(
             string[] tagsName,
             DateTime timestamp,
             int pieces,
             out Dictionary<DateTime, Dictionary<string, Tuple<Char, string>>> rawDataValue);

        string ReadTagsRawData(
              string[] tagsName,
              DateTime timestamp,
              DateTime lowerLimit,
              DateTime upperLimit,
              int pieces,
              out Dictionary<DateTime, Dictionary<string, Tuple<Char, string>>> rawDataValue);

        /// <summary>
        /// completeness is ref, so the caller passes a dictionary that may come back filled or
        /// replaced.
        /// </summary>
        string GetRawDataCompleteness(
            string[] tagsName,
            DateTime[] timestamps,
            ref Dictionary<DateTime, double> completeness);

        string ReadTagRawDataInfo(
            string tagName,
            out string sOriTagName, //This Original Tag Name is used to check whether the tag is an IMS tag
            out string sDescription,
            out string sUOM,
            out string sTagtype);

        /// <summary>
        /// Values here pair a char with a double, not a string. The out dictionary has the same
        /// type as AnalysisData's first parameter, so it can be passed straight in.
        /// </summary>
        string ReadAllTagRawDataValue(
           string[] tagsName,
           out IDictionary<string, IDictionary<DateTime, (Char, double)>> dicTagQuaValPairs);

        /// <summary>
        /// The summary tuple's five doubles are unnamed, so callers read them as Item1 to Item5.
        /// </summary>
        string AnalysisData(
            IDictionary<string, IDictionary<DateTime, (Char, double)>>  dicTagQuaValPairs,
             out IDictionary<string, (double, double, double, double, double)> dicSummary,
             out IDictionary<string, IList<double>> dicCorrCoef)
  ;

        /// <summary>
        /// In this overload the out timestamp comes before the lower and upper bounds.
        /// </summary>
        string GetTimestampByPercentage(
            double percentage,
            out DateTime timestamp,
            DateTime lowerTime, DateTime upperTime);

        string GetTimestampByPercentage(
            double percentage,
            out DateTime timestamp);

        string GetTagFirstAndLastTimestamp(
            string tagName,
            out DateTime firstDT,
            out DateTime lastDT);

        string SaveTimeStampsOnplot();

        string ReadTimeStampsOnplot();

        /// <summary>
        /// GetIndexesByTimestamps and GetTimestampsByIndexes take and return parallel arrays in
        /// opposite directions.
        /// </summary>
        string GetIndexesByTimestamps(
            DateTime[] timestamps,
            out int[] indexes);


        string GetTimestampsByIndexes(
            int[] indexes,
            out DateTime[] timestamps);


        /// <summary>
        /// TimeStampsOnplotCount and DicTimeStampsOnplot are get-only.
        /// </summary>
        int TimeStampsOnplotCount { get; }

        string OrderDicTimeStampsOnplot();

        Dictionary<DateTime, int> DicTimeStampsOnplot { get; }

        string RenameConditionedDataset(
            string sDCRunName,
            string sOldFileName,
            string sNewFileName);

        string ReadTagRawDataForPlot(
            List<string> lstSelectedTags,
            out Dictionary<string, string[]> tagNameRawDataMaps);

        /// <summary>
        /// The parameterless overload takes no destination, while the second names both data and
        /// log file paths.
        /// </summary>
        string CreateACopyOfCfgDB();
        string CreateACopyOfCfgDB(string sDesDataFilePathName, string sDesLogFilePathName);

        // Used for migration and import
        string UpdateTimestampsForFieldsInVariablesTable();

        string FixPhysicalDisplayNameForHYSYSVariables();

        string FixMissingSignalTags();

        /// <summary>
        /// PostImportFinalFixes takes the build number before the version, while the post-import
        /// members below take the version first. A float cannot go to an int parameter implicitly,
        /// so swapped arguments fail to compile.
        /// </summary>
        string PostImportFinalFixes(
            int iBuildNumber,
            float fVer);

        string CheckModelNameLengthPostImport(out string sMessage);

        string GetModelScheduleDef(
            string sPw,
            bool HasOrder,
            ref double[] TimeStamp,
            short iOrder,
            out DataTable rsModelSchedules);

        string SetSaveModelAfterSuccRunFlagAfterProjectImport(
            string sPw);

        string AddMissingCRJXRecordsPostImport(
            float fVer,
            bool bNeedToAddMIDToCRJX,
            string sPw);

        string AddSigTIDMIDsRecordsPostImport(
            float fVer,
            int iBuildNumebr,
            string sPw);

        string FixScheduleForRTOProjectPostImport(
            float fVer,
            int iBuildNumebr,
            string sPw);

        string AddTwoFieldsToConditionedDataSetList(
            float fVer,
            int iBuildNumebr);


        /// <summary>
        /// AddCRJXRecordsForAModel and AddSigTIDMIDsRecordsForAModel take a model name rather than
        /// a version and build number.
        /// </summary>
        string AddCRJXRecordsForAModel(
            string sPw,
            string sModelName);

        string AddSigTIDMIDsRecordsForAModel(
            string sPw,
            string sModelName);

        /// <summary>
        /// The list of name and value tuples matches PutWholeDump's out parameter of the same name.
        /// </summary>
        string UpdateModelsForFieldsMigratedFromSetup(
            string sPw,
            string sRTOModelName,
            List<Tuple<string, string>>lstFieldNameValueFromSetupToModels);

        string UpdateBuildNumber(string sPw);

        /// <summary>
        /// The ref int? can carry no value in either direction.
        /// </summary>
        string GetMaxTagNameLengthFromFile(ref int? iMaxTagNameLengthFromFile);

        string ReinitializeBeforeImportingData();

        string FixVariableType(float fVersion);

        string FixVariableTypeInTextTableForUOMPurpose(float fVersion);

        string FixPlotScale(float fVersion);

        /// <summary>
        /// The tag names and TIDs come in two parallel lists.
        /// </summary>
        string RemoveReferencesAndDeleteTags(
            string sPw,
            List<string> lstToBeDeletedTagName,
            List<string> lstToBeDeletedTID);

        string UpdateDBForImportOfAverageDatasets(
            string sPw,
            double dAveragePeriodInHours);

        string GetFixedAveragePeriodFlagAndValue(
            out bool bAveragePeriodFixed,
            out int iAveragePeriodInMinutes);

        string AveragePeriodIntervalToFile(
            string sFilePathName,
            double dAveragePeriodInHours,
            double dIntervalInDays);

        string DeleteRawData();

        /// <summary>
        /// The model attributes come back through seven out parameters for one model ID.
        /// </summary>
        string GetModelAttrsByMID(
            int iMID,
            out short iAPRunType,
            out bool bRunModelInRTOMode,
            out string sModelName,
            out string sOffDir,
            out string sOnDir,
            out string sObjectToRun,
            out string sObjectList);

        string GetModelNameMIDIfOnlyOneModel(
            out int iMID,
            out string sModelName);

        string UpdateModelNameForModelRunInputsAndSnapshots(
            int iMID,
            string sOldModelName,
            string sNewModelName);

        string UpdateModelNameForModelRunInputsAndSnapshotsIfOnlyOneModel(
            string sPw,
            int iMID);

        /// <summary>
        /// The method and the get-only property of the same name sit side by side.
        /// </summary>
        string GetAOLSysWorkDirModifiedProjectNameConfig();

        string AOLSysWorkDirModifiedProjectNameConfig { get; }

        string GetModifiedTime(
            string sFilePathName,
            out string sModifiedTime);

        string DynamicModelBaselineTextFilePathName(
            string sOnlineDir,
            string sModelName,
            out string sFilePathName);

        string GetIncludeFlags(
            string sModelName,
            ModelTypeEnum iModelType,
            out bool bIncludeComponentWiseInfo,
            out bool bIncludePerformanceTables,
            out bool bIncludeCalulator,
            out bool bIncludeTopLevelEOVars);

        string ExecuteUpdateOnLineCommand(
            string sOffDir,
            string sModelName,
            ref ICallBackAgent xCallBackAgentObject);

        string UpdateTreatSuspectedAsGood(
            string sPw,
            short iTreatSuspectedAsGood);


        /// <summary>
        /// dtLastFetch is ref, so the caller passes its last fetch time and may get a new one back.
        /// </summary>
        string GetNewMessage(
             string sFilePathName,
             string sPreviousMessage,
             ref System.DateTime dtLastFetch,
             out List<string> lstMessage);

        string SynchWithTimeStampsOnplot();

        /// <summary>
        /// SetOutToIMSToYes and SetOutToIMSToNo take the same tag-name list and differ only by
        /// name.
        /// </summary>
        string SetOutToIMSToYes(
            string sPw,
            List<string> lstTagName);

        string SetOutToIMSToNo(
            string sPw,
            List<string> lstTagName);

        string SetADSAValidatedToValid(
           string sPw,
           List<string>lstTagName);

        string APEOVarFullNameToCxsVarFullNameForAFile(Dictionary<string, string> dicAPEOVarNamePathCxsNamePath,
                                                        string sFileName);

        /// <summary>
        /// Several maps and sets come in, and messages, two rename flags and a tag-name-to-TID map
        /// come back through out parameters.
        /// </summary>
        string CheckConflictsBeforePublish(
            string sPw,
            string sMappedModelName,
            HashSet<int> hsTIDReferenedByMappedModel,
            Dictionary<string, Tuple<string, short, string, string>> dicAOLTagNameUTagTypeDeviceDS,
            Dictionary<string, Tuple<string, bool>> dicAOLPWSigNameTagNameU,
            Dictionary<string, Dictionary<string, Tuple<string, bool>>> dicAOLMWModelNameUSigNameTagNameU,
           HashSet<string> hsSigTagnameUInAOLNotInUse,
            out List<string> lstMessage,
            out bool bPWSigTagRenamed,
            out bool bMWSigTagRenamed,
            out Dictionary<string, int> dicPDReferredTagnameUTID);

        // Used for publish multiple sig/dependent tags from Cfg to AOL
        string GetCustomUOMRSs(
            string sPw,
            out DataTable rsUnitsTypes,
            out DataTable rsUnits);

        string GetSetupModelsRSs(
            string sPw,
            int iMID,
            out DataTable rsSetup,
            out DataTable rsModels);

        /// <summary>
        /// Five tables come back for one model ID.
        /// </summary>
        string GetCRJXandSigTIDMIDsRSs(
            string sPw,
            int iMID,
            out DataTable rsSigTIDMIDs,
            out DataTable rsCaseScripts,
            out DataTable rsReadSupScripts,
            out DataTable rsJournals,
            out DataTable rsXFiles);

         // Pattern Search
         string SearchPattern (
          string sPw,
          int iPatternID,
          out List<int> lstTID,
          out List<string> lstTagName,
          out List<DateTime> lstStartTime,
          out List<DateTime> lstEndTime,
          out List<List<Tuple<float, float, float, float, float>>> lstPSResult);

        /// <summary>
        /// CorrespondingAOLDBPathName can be read and set.
        /// </summary>
        string CorrespondingAOLDBPathName { get; set; }

        /// <summary>
        /// The TID is passed as a string, not an int.
        /// </summary>
        string ClearInitTag(string sPwIn, string sTID);

        /// <summary>
        /// sNames and sTypes match the out pair of GetFolderContents, so that result can be passed
        /// straight in.
        /// </summary>
        string CopyFilesAndFolders(string sNames, string sTypes, string sSrcDir, string sDesDir);

        string GetFolderContents(string sDir, out string sNames, out string sTypes, bool bIgnoreSubFolder);
     
        string DeleteSQLDBFiles(string sDataFilePathName);
        
        string StartCfgCycle();

        /// <summary>
        /// SaveAppSettings and GetAppSettings use the same file path. The getter also reports
        /// through an out flag whether the file exists.
        /// </summary>
        string SaveAppSettings(string sClientLayoutFilePathName, string sFilecontent);

        string GetAppSettings(string sClientLayoutFilePathName, out string sFilecontent, out bool bFileExists);

        string SaveModelProcessInfo(string sModelFilePathName, int iPID); // Used for DA

        /// <summary>
        /// DeleteModelProcessInfo takes the same path that SaveModelProcessInfo takes, without the
        /// process ID.
        /// </summary>
        string DeleteModelProcessInfo(string sModelFilePathName);
    }
}
