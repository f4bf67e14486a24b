/*
 * Project contract holding a name, path and password, settable SSD and Engine references,
 * auto-start switches, and load, start and stop calls for the data server and engine.
 */
namespace WelraRel
{
	public interface IAOLProject
	{
		string ProjectName { get; set; }

		string ProjectPath { get; set; }
		string ProjectPassword { get; set; }

		/// <summary>
		/// SSDLoaded can be set here, but EngLoaded has only a getter.
		/// </summary>
		bool SSDLoaded { get; set; }
		bool EngLoaded { get; }

		bool HasCfgClient();
		bool CheckPassWord(string sPw);
		/// <summary>
		/// Needs the old password as well as the new one, whereas CheckPassWord returns a bool
		/// directly.
		/// </summary>
		string ChangePassWord(string sOldPw, string sNewPw);
		void EndProjConfig();

		string GetParams(ref short[] arrParamID, ref string[] arrParamVal);
		IAOLDataServer SSD { get; set; }
		IAOLEngine Engine { get; set; }
		string SetAutoEng(bool bAutoEng);
		string SetAutoEngLoad(bool bAutoEngLoad);
		string SetAutoSSD(bool bAutoSSD);
		string SetAutoSSDLoad(bool bAutoSSDLoad);

		string LoadEng(bool bAutoStartEng);
		/// <summary>
		/// Flags for starting the data server, loading and starting the engine, and syncing are all
		/// passed in a single call.
		/// </summary>
		string LoadSSD(bool bAutoStartSSD, bool bAutoLoadEng, bool bAutoStartEng, bool bSyn);
		string StartIt();
		string StartSSD();
		/// <summary>
		/// StopIt and StopDataServer return bool, while StartIt and StartSSD return string.
		/// </summary>
		bool StopIt();
		bool StopDataServer();
		bool Started { get; set; }
		void UnloadEngEx(string sRequester);
		void UnLoadSSD();
		IAOLConfig AOLCfg { get; }

		string GetProcInFo(out string sEngine, out string sSSD, out string sConfig, out string sClients);
		string DenialMessage { get; set; }
		string LInfo { get; set; }

		/// <summary>
		/// Returns the same four values as IAOLDCom.CheckOnlineProject, without a project-name
		/// argument.
		/// </summary>
		string GetProjectStatus(out bool bProtected, out string sClients, out bool bDataServerIsRunning, out bool bEngineIsRunning);
		
		bool ConfigMDBExists();
		string CreateACopyOfCfgDB();
		string CopySSDRTConfigToEngRTConfig();
		string GetDSvrEnginePIDs(out int iPIDDSvr, out int iPIDEngine);
		void ClearCfgObject();
		bool RunInfoDBAttached { get; set; }
	}
}
