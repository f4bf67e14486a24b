/*
 * Main-window contract for refreshing pages and grid views, closing run-time forms, starting
 * data-update and project-polling timers, disconnecting from an engine, and starting or stopping
 * monitoring of an open model.
 */
using System.Timers;
using System.Windows;

namespace WelraRel
{
	public interface IAOLMainWindow
	{
		string StopEngine();
		string RefreshPages(AOLRefreshPagesArgs args);
		void StartTimerForUpdatingRTUFormData();
		string CloseRTForms(bool bClearList);
		void DisconnectFromEngineEx(bool bCalledFromEng);
		string UpdateAllFormsData();
		string Load_RunTimeInfo(bool bCalledFromEng);
		string OnHYSYSModelClosed();
		void StartMonitoringHYSYSOPenModel();
		void StopMonitoringHYSYSOPenModel();
		void StartTimerForPullingInfoFromAOLProject();
		string DisplayHelp(int iHelpContextID);
		string RefreshCustomizedGridViews(bool bUpdate, string sViewName);
	}
}
