/*
 * Engine contract with a load, start, stop and unload life cycle and read-only status flags. It
 * also covers client registration, run-time tag reads, per-client display values, file and table
 * content retrieval, and a settable DataServer reference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using a = WelraRel;
using al = AOLLocalization;
using AOLLocalization;

namespace WelraRel
{
	public interface IAOLEngine
	{
		bool EngineRunning { get; }

		bool EngineLoaded { get; }
		string CheckModelRun(ref string sMisc);
		/// <summary>
		/// Has both a getter and a setter, so the data server can be assigned after the engine
		/// object exists.
		/// </summary>
		IAOLDataServer DataServer { get; set; }

		string GetProcInfo { get; }

		bool HasLic { get; }

		string LicErrMsg { get; }
		string ProjectName { get; set; }
		short RunType { get; set; }
		string StartEngine();
		bool StillAlive { get; }
		string StopEngine();
		string LoadEngine();
		string UnLoadEngine();

		bool GetFileContentWithASCIIEncodingDefault(string sDir, string sName, out string sFileContent);
		bool GetFileContentWithEncoding(string sDir, string sName, Encoding xEncoding, out string sFileContent);
		string SaveLocalValue(string sClientID, string sCliPCName);
		string LoadLocalValue(string sClientID, string sCliPCName);
		string GetUnitString(int UnitRow, int UnitCol);
		string GetModelNameByMID(int iMID);
		/// <summary>
		/// Takes the client by ref, while RemoveClient takes only a string ID.
		/// </summary>
		void AddClient(ref IAOLClientForEngine CliObj);
		void RemoveClient(string CliID);
		DateTime CurrentTime();
		/// <summary>
		/// Matches IAOLDataServer.GetRunTimeInfo with a leading sClientID; every array result is
		/// out.
		/// </summary>
		string GetRunTimeInfo(string sClientID, int nTags, string[] arrTID, out double[] arrValue, out string[] arrCharVal, out short[] arrQual, out bool[] arrIsSet, out string sMisc);
		string CliSessionOptChanged(string CliID);
		bool InitiateUserInput(ref string ErrMsg, string ClientID);
		short SaveAfterRun { get; set; }


		bool InTagCol(string sTID);
		string GetTagTypeByID(string sTID, ref TagTypeConst iTagType);

		bool IsBusy { get; }
		int NumberOfClient { get; }
		string PutContentToProjFolder(string sPathName, string FileContent);
		string GetRTGUIRS(string[] arrSQL, short[] arrTableID, ref DataTable[] arrRs, out string sTagsTableAndModelsTable);
		/// <summary>
		/// Display values are keyed by both tag ID and client ID, as are the char-value getter and
		/// setter below.
		/// </summary>
		double GetTagDisplayValByTID(string sTID, string sClientID);
		void SetTagDisplayValByTID(string sTID, string sClientID, double dNewValue);
		string GetTagDisplayCharValByTID(string sTID, string sClientID);
		void SetTagDisplayCharValByTID(string sTID, string sClientID, string dNewValue);
		IEngModel GetModel(string sModelName);

		string DenialMessage { get; set; }
		string LInfo { get; set; }
		string GetHistRootAndAddFilesToHist(out string sHistRoot, out string sAddHist);
		string GetTableContent(int iTableID, string sTableName, string sOrder, out string sTableContent);
		string GetHContent(string sStartTime, out string sHContent);
		string GetHList(out string sHList);
		string GetModelNames(out string sModelNames);
		/// <summary>
		/// The file is chosen by EOFileEnum, and two out lists come back along with the content.
		/// </summary>
		string GetEOFileContent(EOFileEnum iEOFileID, out string sFilecontent, out List<string> lstHEOTopLevelSubflowsheetName, out List<string> lstFileName);
		string GetFileContentFromRTOOnlineDirWithASCIIEncodingDefault(string sName, out string sFileContent);
	}
}
