/*
 * Data-server contract: load, start, stop and unload, per-tag reads and writes keyed by tag-ID
 * strings, bulk run-time reads into arrays, signal access by name, and model-information exchange.
 * Single-tag accessors return their values directly and setters return nothing, while bulk
 * operations return a string and deliver data through out or ref arrays.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WelraRel
{
	public interface IAOLDataServer
	{
		string GetProcInfo { get; }
		bool IsALife();
		string LoadSSD();

		bool PerformXMLDumpForAW { get; set; }

		bool SignalDefined(string sSigName);
		/// <summary>
		/// Returns void, so its status comes back only through ostat. SetSigVal reports nothing,
		/// while ReadSig and GetSigVal return a string and pass the value by ref.
		/// </summary>
		void SigPut(string sSigName, float fSigVal, out int ostat);

		/// <summary>
		/// SSDLoaded and SSDRunning have public setters as well as getters, separate from the
		/// LoadSSD, StartSSD, StopSSD and UnloadSSD calls.
		/// </summary>
		bool SSDLoaded { get; set; }
		bool SSDRunning { get; set; }
		string StartSSD();
		string StopSSD();
		string UnloadSSD();
		bool DBSync { get; set; }

		string GetTagNameValQualForProjectExport(string sPw, out string sFileContent);
		bool GetSSDFileContent(string sDir, string sName, out string sFileContent);
		bool GetSSDFileContent(string sDir, string sName, Encoding xEncoding, out string sFileContent);
		string GetAllRTInfo(out string sTIDs, out string sTagVals, out string sQualities, out string sAvgVals, out string sAvgQuals, out string sSSDevs, out string sSSIndicators, out string sSSQuals, out string sCharVals, out bool bLocked);
		short TagValueDataType(string sTID);
		short TagCanBeTrended(string sTID);
		short TagCanBeTrendedByTagName(string sTagName, out string sTID);
		/// <summary>
		/// Takes ITagInfo by ref, while SetTagInfo takes the concrete TagInfo by ref, so the two
		/// parameter types differ.
		/// </summary>
		void GetTagInfo(ref ITagInfo xTagInfo);
		/// <summary>
		/// Same parameter list as IAOLDCom.GetTagAttributesForAW2 without the project name.
		/// </summary>
		string GetTagAttributes2(int nTags, string[] arrTagName, ref short[] arrQual, ref short[] arrDataType, ref float[] arrValue, ref string[] arrCValue, ref short[] arrSSMethod, ref short[] arrSSTimeSpan, ref short[] arrAveragePeriod, ref short[] arrSSType, ref double[] arrSSTrendTol, ref double[] arrSSTol, ref double[] arrHeavyFilter, ref double[] arrLightFilter, ref double[] arrUpperLimit, ref double[] arrLowerLimit, ref short[] arrUpperLimitFlag, ref short[] arrLowerLimitFlag, ref short[] arrBadFlagFrozenVal, ref short[] arrIErr, ref short ierror);
		void SetTagInfo(ref TagInfo xTagInfo);
		void SetSigVal(string sSigName, float sSigVal);
		string ProcessValues(short iAct, string CliPCName, bool bOverride, out bool bFileExist, out string sFileContent);
		string GetUGUIInteractiveFlag(string sClientName, out bool bUGUIInteractive);
		string UpdateUGUIInteractiveFlag(string sClientName, bool bUGUIInteractive);
		string GetSigVal(string sSig, ref float sVal);
		string GetRmpSwitch();
		string GetTimeStamp(short iType);
		string GetTimeSinceLastScan();
		string GetOverSSDStatus();
		void GetCVTBLists(ref string sCvtbTids, ref string sCvtbNames, ref string sCvtbTypes);
		/// <summary>
		/// TNames and TIDs are ref inputs, and TVals and fSSCalcFreq are always assigned on a
		/// normal return because they are out.
		/// </summary>
		string GetTrendValsForTags(short NTags, ref string[] TNames, ref string[] TIDs, out float[] TVals, out float fSSCalcFreq);
		string GetAllNonSteadyDCSTags(ref string sNonSSTags);
		string GetAllClampedDCSTags(ref string sClampedDCSTags);
		string DumpTagValsFromTagPageOnControlPanel(string sPw, string sNameFilter, short iTagTypeFilter, bool bUseAvgVal, bool bDisplayResults, out string sFileContent);

		string LoadTagValsFromFile(string sPw, string sPathName);
		string LoadTagValsFromArray(string sPw, string[] arrS0, string[] arrS1, string sCultureOfDataSource);
		string ReadSig(string sSigName, ref float fSigVal);
		void SetTagValQual(string sTID, short iTagValQual);
		void SetTagValue(string sTID, float fTagVal);
		/// <summary>
		/// Same shape as IAOLEngine.GetRunTimeInfo without the sClientID parameter.
		/// </summary>
		string GetRunTimeInfo(int NTags, string[] arrTID, out double[] arrValue, out string[] arrCharVal, out short[] arrQual, out bool[] arrIsSet, out string sMisc);
		string SynEngTags(string sTIDs);
		/// <summary>
		/// bGetSSDInfo is a plain flag passed alongside the steady-state arrays; all the value
		/// arrays are ref, so the caller must supply initialized arrays.
		/// </summary>
		string GetAllRTInfoForEng(string[] arrTID, ref float[] arrValue, ref short[] arrValQual, ref float[] arrAvgVal, ref short[] arrAvgQual, bool bGetSSDInfo, ref float[] arrSSDev, ref float[] arrSSIndicator, ref short[] arrSSQual, ref string[] arrCharVal, out string sMisc);
		string RestoreFromProcVals();

		float GetTagValue(string sTID);
		bool IsTagValueSet(string sTID);
		string InitializeTagValueByTestValue(List<Tuple<string, float, string>> lstTIDTestValue);
		short GetTagValQual(string sTID);
		short GetTagSSDQual(string sTID);
		void SetTagSSDQual(string sTID, short iTagSSDQual);
		string GetTagCharVal(string sTID);
		void SetTagCharVal(string sTID, string sTagVal);

		/// <summary>
		/// The out model type, the two case solution modes and the two HEO mode strings have the
		/// same types and order as the inputs of PushEOModelInfoToDataServer.
		/// </summary>
		string PullInfoFromDataServer(ref bool[] arrDataServerFlag, ref float[] arrSignalValue, out string sSeceondsSinceLastResolve, out string[] arrLine, out short iModelType, out short iCase1SolutionMode, out short iCase2SolutionMode, out string sHEOCase1SolutionMode, out string sHEOCase2SolutionMode);
		string CopySSDRTConfigToEngRTConfig();
		string PushEOModelInfoToDataServer(short iEOModelType, short iCase1SolutionMode, short iCase2SolutionMode, string sHEOCase1SolutionMode, string sHEOCase2SolutionMode);

		int EngineCycleInterval { get; }
		
		/// <summary>
		/// Set-only, so callers can assign the project but cannot read it back through this
		/// interface.
		/// </summary>
		IAOLProject TheAOLProject { set; }
	}
}
